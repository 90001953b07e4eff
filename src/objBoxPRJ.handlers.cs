/*
 * Menu and double-click handlers for the project box. Each handler fetches the box's model node
 * and does nothing if there is none. It asks for a value in a dialog placed at get_diaLoc. It
 * writes the value back only when it differs from the current one, then passes the changed or
 * newly made node to Module1.record_box_change.
 */
using System;

// the project box: name, description, user stories
internal partial class objBoxPRJ
{
	private unsafe void MenuItemChangeName_Click(object sender, EventArgs e)
	{
		ModelNode n = this.box_node();
		if (n == null)
		{
			return;
		}
		string t = BoxAsk.non_empty_text(GCM.objBoxPRJChangeName_txt, "Name of the project:", n.name, this.get_diaLoc());
		// A null answer or an unchanged name leaves the node as it is and records no change.
		if (t != null && t != n.name)
		{
			n.name = t;
			Module1.record_box_change(n);
		}
		GC.KeepAlive(this);
	}

	private unsafe void MenuItemChangeDescription_Click(object sender, EventArgs e)
	{
		ModelNode n = this.box_node();
		if (n == null)
		{
			return;
		}
		string t = BoxAsk.text(GCM.objBoxPRJChangeDescription_txt, "Description of the project:", n.description, this.get_diaLoc());
		// The answer is compared and stored trimmed, so an edit that only adds surrounding spaces
		// records nothing.
		if (t != null && t.Trim() != n.description)
		{
			n.description = t.Trim();
			Module1.record_box_change(n);
		}
		GC.KeepAlive(this);
	}

	private unsafe void MenuItemAddUserStory_Click(object sender, EventArgs e)
	{
		ModelNode n = this.box_node();
		if (n != null)
		{
			// The user story is created for the node's project, and the new story node is the one
			// whose change is recorded.
			Module1.record_box_change(Module1.new_user_story(n.project));
		}
		GC.KeepAlive(this);
	}

	private void objBoxPRJ_DoubleClick(object sender, EventArgs e)
	{
		// Double-clicking the box does the same as Change Name.
		MenuItemChangeName_Click(sender, e);
		GC.KeepAlive(this);
	}
}
