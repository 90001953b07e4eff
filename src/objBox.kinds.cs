using System;
using System.Drawing;
using System.Windows.Forms;

// issue 5
partial class objBoxDPR
{
	private void MenuItemRemoveParentReq_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
	private void MenuItemAddParentReq_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
	private void MenuItemAddChildOption_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
	private void MenuItemAIpromptOnClipboard_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
	private void MenuItemAIanswerFromClipboard_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
}

partial class objBoxEVD
{
	private void MenuItemChangeReadinessLvl_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
	private void MenuItemChangeRef_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
	private void objBoxEVD_DoubleClick(object sender, EventArgs e) { throw new NotImplementedException(); }
}

partial class objBoxARG
{
	public unsafe objBoxARG(Node* nd, Panel ppnl, int x_loc, int y_loc, int h_size, int v_size) : base(nd, ppnl, x_loc, y_loc, h_size, v_size) { }
}

partial class objBoxOPT
{
	public unsafe objBoxOPT(Node* nd, Panel ppnl, int x_loc, int y_loc, int h_size, int v_size) : base(nd, ppnl, x_loc, y_loc, h_size, v_size) { }
}
