/*
 * Two box base classes that add menu items for the parts of a statement. objBoxVerbCapBase adds
 * Change Subject, Verb and Capability, but only for user story and requirement nodes, and sends
 * all three through one helper that asks for non-empty text. objBoxVerbCapParBase adds items for
 * requirement nodes only. These cover the parameter with a type picked from the project's
 * parameter types, the goal switch, the goal weight and the functional switch. Every edit updates
 * the model node and is recorded with Module1.record_box_change. Captions that show state are set
 * once, when the box is built.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

// subject, verb and capability of user stories and requirements
partial class objBoxVerbCapBase
{
	public unsafe objBoxVerbCapBase(Node* nd, Panel ppnl, int x_loc, int y_loc, int h_size, int v_size) : base(nd, ppnl, x_loc, y_loc, h_size, v_size)
	{
		try
		{
			// vc_ptr is repr_node viewed as a VerbCapBase pointer, set before the node's kind is
			// checked.
			this.vc_ptr = (VerbCapBase*) this.repr_node;
			ModelNode n = this.box_node();
			// A null node or a node of another kind gets none of these items and no separator.
			if (n != null && (n.kind == NodeKind.UserStory || n.kind == NodeKind.Requirement))
			{
				this.menuItemChangeSubject = new ToolStripMenuItem(GCM.objBoxVerbCapChangeSubject_txt);
					this.bcs_eh = new EventHandler(MenuItemChangeSubject_Click);
					this.menuItemChangeSubject.Click += this.bcs_eh;
					this.menuItemChangeSubject.ToolTipText = GCM.objBoxVerbCapChangeSubject_ttt;
				this.contextMenu.Items.Add(this.menuItemChangeSubject);

				this.menuItemChangeVerb = new ToolStripMenuItem(GCM.objBoxVerbCapChangeVerb_txt);
					this.bcv_eh = new EventHandler(MenuItemChangeVerb_Click);
					this.menuItemChangeVerb.Click += this.bcv_eh;
					this.menuItemChangeVerb.ToolTipText = GCM.objBoxVerbCapChangeVerb_ttt;
				this.contextMenu.Items.Add(this.menuItemChangeVerb);

				this.menuItemChangeCapability = new ToolStripMenuItem(GCM.objBoxVerbCapChangeCapability_txt);
					this.bcc_eh = new EventHandler(MenuItemChangeCapability_Click);
					this.menuItemChangeCapability.Click += this.bcc_eh;
					this.menuItemChangeCapability.ToolTipText = GCM.objBoxVerbCapChangeCapability_ttt;
				this.contextMenu.Items.Add(this.menuItemChangeCapability);
				// The separator comes only with the three items.
				Module1.end_with_separator(this.contextMenu.Items);
			}
			GC.KeepAlive(this);
		}
		catch
		{
			// A failure while building disposes the partial box and rethrows.
			base.Dispose(true);
			throw;
		}
	}

	// asks for one of the three parts; an empty text is refused
	private void change_part(string caption, string label, Func<ModelNode, string> get, Action<ModelNode, string> set)
	{
		ModelNode n = this.box_node();
		if (n == null)
		{
			return;
		}
		// The getter supplies both the dialog's default and the value to compare with; set runs
		// only for a non-null, different answer, so Cancel or an unchanged text records nothing.
		string t = BoxAsk.non_empty_text(caption, label, get(n), this.get_diaLoc());
		if (t != null && t != get(n))
		{
			set(n, t);
			Module1.record_box_change(n);
		}
	}

	private void MenuItemChangeSubject_Click(object sender, EventArgs e)
	{
		// Each handler supplies a caption, a label and a getter and setter for one string field of
		// ModelNode.
		change_part(GCM.objBoxVerbCapChangeSubject_txt, "Subject:", n => n.subject, (n, t) => n.subject = t);
		GC.KeepAlive(this);
	}

	private void MenuItemChangeVerb_Click(object sender, EventArgs e)
	{
		change_part(GCM.objBoxVerbCapChangeVerb_txt, "Verb:", n => n.verb, (n, t) => n.verb = t);
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Protected rather than private, so derived classes can subscribe it to their own events.
	/// </summary>
	protected void MenuItemChangeCapability_Click(object sender, EventArgs e)
	{
		change_part(GCM.objBoxVerbCapChangeCapability_txt, "Capability:", n => n.capability, (n, t) => n.capability = t);
		GC.KeepAlive(this);
	}
}

// parameter, goal, goal weight and functional of requirements
partial class objBoxVerbCapParBase
{
	public unsafe objBoxVerbCapParBase(Node* nd, Panel ppnl, int x_loc, int y_loc, int h_size, int v_size) : base(nd, ppnl, x_loc, y_loc, h_size, v_size)
	{
		try
		{
			// vcp_ptr is repr_node viewed as a VerbCapParamBase pointer, again before the kind is
			// checked.
			this.vcp_ptr = (VerbCapParamBase*) this.repr_node;
			ModelNode n = this.box_node();
			if (n != null && n.kind == NodeKind.Requirement)
			{
				this.menuItemChangeParam = new ToolStripMenuItem(GCM.objBoxVerbCapParChangeParam_txt);
					this.bcp_eh = new EventHandler(MenuItemChangeParam_Click);
					this.menuItemChangeParam.Click += this.bcp_eh;
					this.menuItemChangeParam.ToolTipText = GCM.objBoxVerbCapParChangeParam_ttt;
				this.contextMenu.Items.Add(this.menuItemChangeParam);

				Module1.end_with_separator(this.contextMenu.Items);

				// The caption names the opposite of the current state, Make Requirement for a goal
				// and Make Goal otherwise; the tooltip is the same for both.
				this.menuItemMakeGoal = new ToolStripMenuItem(n.is_goal ? GCM.objBoxVerbCapParMakeReq_txt : GCM.objBoxVerbCapParMakeGoal_txt);
					this.bmg_eh = new EventHandler(MenuItemMakeGoal_Click);
					this.menuItemMakeGoal.Click += this.bmg_eh;
					this.menuItemMakeGoal.ToolTipText = GCM.objBoxVerbCapParMakeGoal_ttt;
				this.contextMenu.Items.Add(this.menuItemMakeGoal);

				// The weight is shown with the invariant culture, so a weight of 1.5 gives "Edit
				// Goal Weight (1.5)" in any locale; the item is disabled unless the node is a
				// goal.
				this.menuItemEditGoalWeight = new ToolStripMenuItem(GCM.objBoxVerbCapParEditGoalWeight_txt + " (" + n.goal_weight.ToString(CultureInfo.InvariantCulture) + ")");
					this.bew_eh = new EventHandler(MenuItemEditGoalWeight_Click);
					this.menuItemEditGoalWeight.Click += this.bew_eh;
					this.menuItemEditGoalWeight.ToolTipText = GCM.objBoxVerbCapParEditGoalWeight_ttt;
					this.menuItemEditGoalWeight.Enabled = n.is_goal;
				this.contextMenu.Items.Add(this.menuItemEditGoalWeight);

				this.menuItemMakeFunctional = new ToolStripMenuItem(GCM.objBoxVerbCapParMakeFunctional_txt);
					// The check mark shows whether the requirement is functional at the time the
					// box is built.
					this.menuItemMakeFunctional.Checked = n.functional;
					this.bmf_eh = new EventHandler(MenuItemMakeFunctional_Click);
					this.menuItemMakeFunctional.Click += this.bmf_eh;
					this.menuItemMakeFunctional.ToolTipText = GCM.objBoxVerbCapParMakeFunctional_ttt;
				this.contextMenu.Items.Add(this.menuItemMakeFunctional);
			}
			GC.KeepAlive(this);
		}
		catch
		{
			base.Dispose(true);
			throw;
		}
	}

	// the parameter value, then its type out of the project's parameter types (when there are any)
	private void MenuItemChangeParam_Click(object sender, EventArgs e)
	{
		ModelNode n = this.box_node();
		if (n == null)
		{
			return;
		}
		// An empty answer is allowed here and clears the parameter.
		string t = BoxAsk.text(GCM.objBoxVerbCapParChangeParam_txt, "Parameter value (empty for none):", n.parameter, this.get_diaLoc());
		if (t == null)
		{
			return;
		}
		t = t.Trim();
		string type = n.param_type;
		List<PossParData> types = n.project.param_types;
		// An empty value also clears the type; a non-empty value in a project without parameter
		// types keeps the current type.
		if (t.Length == 0)
		{
			type = "";
		}
		else if (types.Count > 0)
		{
			// Entry 0 is the no-type text, so entry i + 1 stands for types[i]. A unit symbol, when
			// there is one, is shown in brackets, so a type Pressure with symbol bar becomes
			// "Pressure [bar]".
			List<string> items = new List<string> { GCM.objBoxVerbCapParNoType_txt };
			foreach (PossParData pp in types)
			{
				items.Add(pp.unit_symbol.Length > 0 ? pp.type + " [" + pp.unit_symbol + "]" : pp.type);
			}
			// FindIndex gives -1 when the current type is not in the list, which preselects
			// items[0], the no-type entry; a current type at index 2 preselects items[3].
			int cur = types.FindIndex(pp => pp.type == n.param_type);
			int idx = BoxAsk.choice(this.get_diaLoc(), GCM.objBoxVerbCapParChangeParam_txt, "Parameter type:", items[cur + 1], items);
			// A negative index drops the whole edit, including a changed value.
			if (idx < 0)
			{
				return;
			}
			// Index 0 clears the type; any other index k maps back to types[k - 1], so choosing
			// entry 3 gives types[2].
			type = idx == 0 ? "" : types[idx - 1].type;
		}
		// Value and type are written together, and only when either one differs.
		if (t != n.parameter || type != n.param_type)
		{
			n.parameter = t;
			n.param_type = type;
			Module1.record_box_change(n);
		}
		GC.KeepAlive(this);
	}

	private void MenuItemMakeGoal_Click(object sender, EventArgs e)
	{
		ModelNode n = this.box_node();
		if (n != null)
		{
			// Flips between goal and requirement; goal_weight is left as it is.
			n.is_goal = !n.is_goal;
			Module1.record_box_change(n);
		}
		GC.KeepAlive(this);
	}

	private void MenuItemEditGoalWeight_Click(object sender, EventArgs e)
	{
		ModelNode n = this.box_node();
		if (n == null)
		{
			return;
		}
		// The current weight is offered in the invariant culture.
		string t = BoxAsk.text(GCM.objBoxVerbCapParEditGoalWeight_txt, "Goal weight (a number greater than 0):", n.goal_weight.ToString(CultureInfo.InvariantCulture), this.get_diaLoc());
		if (t == null)
		{
			return;
		}
		double w = Module1.parse_goal_weight(t);
		// parse_goal_weight returns NaN for text it rejects; the warning is then shown and the
		// weight stays. An equal weight records nothing.
		if (double.IsNaN(w))
		{
			using (new AppMessageBoxWarning(GCM.objBoxVerbCapParBadWeight_txt)) { }
		}
		else if (w != n.goal_weight)
		{
			n.goal_weight = w;
			Module1.record_box_change(n);
		}
		GC.KeepAlive(this);
	}

	private void MenuItemMakeFunctional_Click(object sender, EventArgs e)
	{
		ModelNode n = this.box_node();
		if (n != null)
		{
			// Flips between functional and non-functional, and records the change.
			n.functional = !n.functional;
			Module1.record_box_change(n);
		}
		GC.KeepAlive(this);
	}
}

internal static partial class GCM
{
	/// <summary>
	/// Captions, tooltips and warnings for both base classes, reassignable like the other GCM
	/// fields.
	/// </summary>
	public static string objBoxVerbCapChangeSubject_txt = "Change Subject";
	public static string objBoxVerbCapChangeSubject_ttt = "Change who or what the statement is about.";
	public static string objBoxVerbCapChangeVerb_txt = "Change Verb";
	public static string objBoxVerbCapChangeVerb_ttt = "Change the verb (shall, should, can ...).";
	public static string objBoxVerbCapChangeCapability_txt = "Change Capability";
	public static string objBoxVerbCapChangeCapability_ttt = "Change what the subject is able to do.";
	public static string objBoxVerbCapParChangeParam_txt = "Change Parameter";
	public static string objBoxVerbCapParChangeParam_ttt = "Change the parameter value and its type.";
	public static string objBoxVerbCapParNoType_txt = "(no type)";
	public static string objBoxVerbCapParMakeGoal_txt = "Make Goal";
	public static string objBoxVerbCapParMakeReq_txt = "Make Requirement (not a Goal)";
	public static string objBoxVerbCapParMakeGoal_ttt = "Switch between requirement and goal.";
	public static string objBoxVerbCapParEditGoalWeight_txt = "Edit Goal Weight";
	public static string objBoxVerbCapParEditGoalWeight_ttt = "Change how much the goal weighs against the others.";
	public static string objBoxVerbCapParBadWeight_txt = "The goal weight must be a number greater than 0.";
	public static string objBoxVerbCapParMakeFunctional_txt = "Functional";
	public static string objBoxVerbCapParMakeFunctional_ttt = "Switch between functional and non-functional requirement.";
}
