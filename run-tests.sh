#!/usr/bin/env bash
# Builds the program and its tests, then runs the tests under an X display (Xvfb when none).
set -eu -o pipefail
cd "$(dirname "$0")"
dotnet build tests/Galvovia.Tests/Galvovia.Tests.csproj -nologo -v q
runner="$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
dll=tests/Galvovia.Tests/bin/Debug/net48/Galvovia.Tests.dll
log=$(mktemp)
status=0
if [ -n "${DISPLAY:-}" ]; then
	mono "$runner" "$dll" -parallel none "$@" | tee "$log" || status=$?
else
	xvfb-run -a -s "-screen 0 1600x1000x24" mono "$runner" "$dll" -parallel none "$@" | tee "$log" || status=$?
fi
# the plain closing line: N passed, N failed
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$log" |
	awk '{ printf "%d passed, %d failed, %d skipped\n", $1 - $2 - $3 - $4, $2 + $3, $4 }'
rm -f "$log"
exit $status
