using System;
using System.Windows.Forms;

// issue 5
internal static unsafe partial class Helpers
{
	internal static objBox create_obj_box(Node* nd, Panel pnl, int w, int h, int x, int y) { throw new NotImplementedException(); }
	internal static void dispose_obj_box(objBox bx) { throw new NotImplementedException(); }
}
