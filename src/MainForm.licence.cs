using System;

namespace MELDANO
{
	// issue 6
	public partial class MainForm
	{
		private void renew_license() { throw new NotImplementedException(); }
	}
}

internal unsafe partial class Module1
{
	internal static bool has_internet_access() { throw new NotImplementedException(); }
}
