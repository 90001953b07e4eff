using System;

// issue 5
unsafe partial class objComments
{
	private void PopulateComments() { throw new NotImplementedException(); }
	private void OnDeleteClick(object sender, EventArgs e) { throw new NotImplementedException(); }
	private void get_textbox_vals_and_add_state() { throw new NotImplementedException(); }
}
