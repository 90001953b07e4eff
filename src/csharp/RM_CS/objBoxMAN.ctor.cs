using System;
using System.Windows.Forms;

// issue 5
internal partial class objBoxMAN
{
	public unsafe objBoxMAN(Node* nd, Panel ppnl, int x_loc, int y_loc, int h_size, int v_size) : base(nd, ppnl, x_loc, y_loc, h_size, v_size) { }
}
