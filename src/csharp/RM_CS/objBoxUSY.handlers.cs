using System;

// issue 5
internal partial class objBoxUSY
{
	private void MenuItemEditDescription_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
	private void MenuItemAddMandate_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
	private void MenuItemDeriveReq_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
	private void MenuItemAddReq_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
	private void MenuItemAddGoal_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
	private void objBoxUSY_DoubleClick(object sender, EventArgs e) { throw new NotImplementedException(); }
}
