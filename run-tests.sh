#!/usr/bin/env bash
# Builds the program and its tests, then runs the tests under an X display (Xvfb when none).
set -eu
cd "$(dirname "$0")"
dotnet build tests/Galvovia.Tests/Galvovia.Tests.csproj -nologo -v q
runner="$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
dll=tests/Galvovia.Tests/bin/Debug/net48/Galvovia.Tests.dll
if [ -n "${DISPLAY:-}" ]; then
	mono "$runner" "$dll" -parallel none "$@"
else
	xvfb-run -a -s "-screen 0 1600x1000x24" mono "$runner" "$dll" -parallel none "$@"
fi
