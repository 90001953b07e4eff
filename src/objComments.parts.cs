/*
 * Shows and edits the comments of one model node in a window. PopulateComments rebuilds every
 * control from the node's comments: for each comment a delete button, a bold one-line author box
 * and a text box, then an empty pair for a new comment with the user's login name as author.
 * get_textbox_vals_and_add_state copies edited boxes back into the node and appends the new
 * comment. OnDeleteClick calls it before removing one, so typed edits survive the rebuild. Every
 * change goes through record_comment_change, which saves a memento and marks the main form
 * unsaved.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

// the node's comments: an author and a text box for each (with a delete button), then a new pair
unsafe partial class objComments
{
	private void PopulateComments()
	{
		ClearComments();
		ModelNode n = Module1.get_node(repr_node);
		if (n == null)
		{
			GC.KeepAlive(this);
			return;
		}

		SuspendLayout();
		scrollablePanel = new Panel();
		scrollablePanel.AutoScroll = true;
		scrollablePanel.BackColor = GCM.comment_color;
		scrollablePanel.Location = new Point(0, 0);
		scrollablePanel.MouseWheel += this.mw_meh;
		Controls.Add(scrollablePanel);

		int y = 0;
		// The gap is a third of a button, but at least 2 pixels: a 24-pixel button gives 8.
		int gap = Math.Max(2, btn_size / 3);
		for (int i = 0; i < n.comments.Count; i++)
		{
			CommentData cd = n.comments[i];
			add_button(btn_size, i, y, true);
			TextBox atb = add_author_box(authorTextBoxList, ref y, cd.author);
			atb.Font = new Font(Font, FontStyle.Bold);
			TextBox ctb = AddTextBox(commentTextBoxList, ref y, cd.text, true, false);
			ctb.MouseWheel += this.mw_meh;
			y += gap;
		}

		add_button(btn_size, n.comments.Count, y, false);
		newAuthorTextBox = add_author_box(null, ref y, Environment.UserName);
		newAuthorTextBox.Font = new Font(Font, FontStyle.Bold);
		this.commentToolTip.SetToolTip(newAuthorTextBox, "Author of the new comment.");
		newCommentTextBox = AddTextBox(null, ref y, "", false, false);
		newCommentTextBox.MouseWheel += this.mw_meh;
		this.commentToolTip.SetToolTip(newCommentTextBox, "Text of the new comment.");

		int sbw = SystemInformation.VerticalScrollBarWidth;
		// The panel grows with its content up to a cap: the larger of eight button heights and
		// half the screen's working area. With content 900 high and a cap of 540, the panel is 540
		// high and widened by the scrollbar width.
		int max_h = Math.Max(btn_size * 8, Screen.PrimaryScreen.WorkingArea.Height / 2);
		int h = Math.Min(y + 2, max_h);
		scrollablePanel.Size = new Size(pnl_width + (y + 2 > max_h ? sbw : 0), h);
		ClientSize = scrollablePanel.Size;
		ResumeLayout();
		if (y + 2 > max_h)
		{
			scrollablePanel.ScrollControlIntoView(newCommentTextBox);
		}
		if (Visible)
		{
			Activate();   // the focus check closes the window once another one is in front
			newCommentTextBox.Focus();
		}
		GC.KeepAlive(this);
	}

	// an author box: one line, beside the button
	private TextBox add_author_box(List<KeyValuePair<string, TextBox>> list, ref int y, string author)
	{
		int y0 = y;
		TextBox tb = AddTextBox(list, ref y, author, false, true);
		tb.Multiline = false;
		tb.Height = btn_size;
		tb.MouseWheel += this.mw_meh;
		// y moves down by exactly one button height, whatever AddTextBox added, so the next box
		// starts below the button row.
		y = y0 + btn_size;
		return tb;
	}

	private void OnDeleteClick(object sender, EventArgs e)
	{
		ModelNode n = Module1.get_node(repr_node);
		Button but = sender as Button;
		if (n == null || but == null || !(but.Tag is int))
		{
			GC.KeepAlive(this);
			return;
		}
		int i = (int)but.Tag;
		// Typed edits are stored before the index is checked, since PopulateComments below
		// rebuilds every box. An index outside the list removes nothing, but the rebuild still
		// happens.
		get_textbox_vals_and_add_state();
		if (i >= 0 && i < n.comments.Count)
		{
			n.comments.RemoveAt(i);
			record_comment_change(n);
		}
		PopulateComments();
		if (obj_box != null && !obj_box.IsDisposed)
		{
			obj_box.set_comment_icon();
		}
		GC.KeepAlive(this);
	}

	// the edited comments and a new comment (when it has a text) go into the node, with a memento
	private void get_textbox_vals_and_add_state()
	{
		ModelNode n = Module1.get_node(repr_node);
		if (n == null || authorTextBoxList == null)
		{
			return;
		}
		bool changed = false;
		// The loop runs to the shortest of the three lists.
		for (int i = 0; i < n.comments.Count && i < authorTextBoxList.Count && i < commentTextBoxList.Count; i++)
		{
			string a = authorTextBoxList[i].Value.Text.Trim();
			string t = commentTextBoxList[i].Value.Text.Trim();
			if (a != n.comments[i].author || t != n.comments[i].text)
			{
				n.comments[i].author = a;
				n.comments[i].text = t;
				// The list keys are updated to the stored, trimmed values.
				authorTextBoxList[i] = new KeyValuePair<string, TextBox>(a, authorTextBoxList[i].Value);
				commentTextBoxList[i] = new KeyValuePair<string, TextBox>(t, commentTextBoxList[i].Value);
				changed = true;
			}
		}
		// A new comment needs a non-blank text; its author may be empty. Clearing the box
		// afterwards keeps a second call from adding it again.
		if (newCommentTextBox != null && newCommentTextBox.Text.Trim().Length > 0)
		{
			n.comments.Add(new CommentData { author = newAuthorTextBox == null ? "" : newAuthorTextBox.Text.Trim(), text = newCommentTextBox.Text.Trim() });
			newCommentTextBox.Text = "";
			changed = true;
		}
		if (changed)
		{
			record_comment_change(n);
		}
		GC.KeepAlive(this);
	}

	private void record_comment_change(ModelNode n)
	{
		Module1.save_memento((MementoMixin*)n.project.ptr, n.node);
		if (GCM.mf != null)
		{
			GCM.mf.set_saved(false);
		}
	}
}
