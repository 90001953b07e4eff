/*
 * Turns a native wide string into a managed one, giving empty instead of null.
 */
using System;
using System.Windows.Forms;

internal static unsafe partial class Helpers
{
	internal static string to_managed_string(std.wstring* s)
	{
		return Module1.get_managed(s) as string ?? "";
	}
}
