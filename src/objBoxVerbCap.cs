using System;
using System.Windows.Forms;

// issue 5
partial class objBoxVerbCapBase
{
	public unsafe objBoxVerbCapBase(Node* nd, Panel ppnl, int x_loc, int y_loc, int h_size, int v_size) : base(nd, ppnl, x_loc, y_loc, h_size, v_size) { }
}

partial class objBoxVerbCapParBase
{
	public unsafe objBoxVerbCapParBase(Node* nd, Panel ppnl, int x_loc, int y_loc, int h_size, int v_size) : base(nd, ppnl, x_loc, y_loc, h_size, v_size) { }
}
