using System;

// issue 5
internal partial class objBoxPRJ
{
	private void MenuItemChangeName_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
	private void MenuItemChangeDescription_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
	private void MenuItemAddUserStory_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
	private void objBoxPRJ_DoubleClick(object sender, EventArgs e) { throw new NotImplementedException(); }
}
