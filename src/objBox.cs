using System;
using System.Windows.Forms;

// issue 5
public partial class objBox
{
	private void InitializeComponents() { throw new NotImplementedException(); }
	public void add_objbox_context_menu_items() { throw new NotImplementedException(); }
	private void MenuItemHideShowNodes_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
	public void set_comment_icon() { throw new NotImplementedException(); }
	public void set_validity_icon() { throw new NotImplementedException(); }
	public bool is_alive() { throw new NotImplementedException(); }
}
