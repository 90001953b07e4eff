/*
 * Handlers for the user story box. They edit the description, add the story's one mandate, derive
 * a requirement from the story, and add requirements or goals under its mandate. Every accepted
 * change goes to Module1.record_box_change. Each refusal shows an AppMessageBoxWarning instead and
 * changes nothing. Double-clicking the box edits the description.
 */
using System;

// the user story box: description, mandate, requirements and goals under the mandate
internal partial class objBoxUSY
{
	private unsafe void MenuItemEditDescription_Click(object sender, EventArgs e)
	{
		ModelNode n = this.box_node();
		if (n == null)
		{
			return;
		}
		string t = BoxAsk.text(GCM.objBoxUSYEditDescription_txt, "Description of the user story:", n.description, this.get_diaLoc());
		// Compared and stored trimmed; a null answer or the same text records nothing.
		if (t != null && t.Trim() != n.description)
		{
			n.description = t.Trim();
			Module1.record_box_change(n);
		}
		GC.KeepAlive(this);
	}

	private unsafe void MenuItemAddMandate_Click(object sender, EventArgs e)
	{
		ModelNode n = this.box_node();
		if (n == null)
		{
			return;
		}
		// A story may hold only one mandate: if get_mandate finds one through usy_ptr, only the
		// warning appears.
		if (Module1.get_mandate(this.usy_ptr) != null)
		{
			using (new AppMessageBoxWarning(GCM.objBoxUSYHasMandate_txt)) { }
		}
		else
		{
			Module1.record_box_change(Module1.new_mandate(n));
		}
		GC.KeepAlive(this);
	}

	private unsafe void MenuItemDeriveReq_Click(object sender, EventArgs e)
	{
		ModelNode n = this.box_node();
		if (n == null)
		{
			return;
		}
		// A null result means no requirement was derived; it is reported with the warning and
		// nothing is recorded.
		ModelNode r = Module1.derive_requirement_from_story(n);
		if (r == null)
		{
			using (new AppMessageBoxWarning(GCM.objBoxUSYCannotDerive_txt)) { }
		}
		else
		{
			Module1.record_box_change(r);
		}
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Shared by Add Requirement and Add Goal, which differ only in is_goal. It looks up the
	/// mandate from the story's pointer rather than from box_node, and the new node goes under that
	/// mandate.
	/// </summary>
	private unsafe void add_requirement_or_goal(bool is_goal)
	{
		ModelNode m = Module1.get_node(Module1.get_mandate(this.usy_ptr));
		if (m == null)
		{
			using (new AppMessageBoxWarning(GCM.objBoxUSYNoMandate_txt)) { }
			return;
		}
		// The node returned by new_mandate_requirement, not the mandate, is the one recorded.
		Module1.record_box_change(Module1.new_mandate_requirement(m, is_goal));
	}

	private void MenuItemAddReq_Click(object sender, EventArgs e)
	{
		add_requirement_or_goal(false);
		GC.KeepAlive(this);
	}

	private void MenuItemAddGoal_Click(object sender, EventArgs e)
	{
		add_requirement_or_goal(true);
		GC.KeepAlive(this);
	}

	private void objBoxUSY_DoubleClick(object sender, EventArgs e)
	{
		// Double-click is the same as Edit Description.
		MenuItemEditDescription_Click(sender, e);
		GC.KeepAlive(this);
	}
}

internal static partial class GCM
{
	public static string objBoxUSYHasMandate_txt = "The user story has a mandate already.";
	public static string objBoxUSYNoMandate_txt = "The user story has no mandate yet: add a mandate first.";
	public static string objBoxUSYCannotDerive_txt = "A requirement can be derived only once, and only when the user story has a mandate.";
}
