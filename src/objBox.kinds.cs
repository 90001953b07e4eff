/*
 * Holds the menu texts of the option and argument boxes, the BoxAsk dialog helpers, and the
 * context-menu and double-click handlers of the design problem, evidence, argument and option
 * boxes. Each handler gets its model node from box_node and stops when that is null. It then asks
 * the user through a BoxAsk helper and treats a null or -1 answer as Cancel, leaving the model
 * untouched. Otherwise it changes the model through Module1 and, except for the prompt copy,
 * passes a changed or new node to Module1.record_box_change. Links are offered only through
 * linkable_children or linkable_parents, which keeps the parent graph free of cycles, and
 * unlinking goes through unlink_keeping_a_parent so no node is left without a parent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

// the menu texts of the option and argument boxes
internal static partial class GCM
{
	/// <summary>
	/// Each _txt string becomes a menu item's text and its _ttt partner that item's tooltip; the
	/// objBoxOPT and objBoxARG constructors below set them.
	/// </summary>
	public static string objBoxOPTChangeSubject_txt = "Change Subject";
	public static string objBoxOPTChangeSubject_ttt = "Change the text of the option.";
	public static string objBoxOPTAddSubOption_txt = "Add Sub-Option";
	public static string objBoxOPTAddSubOption_ttt = "Add an option that is part of this option.";
	public static string objBoxOPTAddSubOptIntReq_txt = "Add Sub-Option Integration Requirement";
	public static string objBoxOPTAddSubOptIntReq_ttt = "Add a requirement on how the sub-options of this option work together.";
	public static string objBoxOPTAddDprIntReq_txt = "Add Design Problem Integration Requirement";
	public static string objBoxOPTAddDprIntReq_ttt = "Add a requirement on how this option works with the solutions of the other design problems.";
	public static string objBoxOPTAddChildArgument_txt = "Add Child Argument";
	public static string objBoxOPTAddChildArgument_ttt = "Add an argument for or against this option.";
	public static string objBoxOPTAddChildArguments_txt = "Add Child Arguments...";
	public static string objBoxOPTAddChildArguments_ttt = "Add several arguments, one per line.";

	public static string objBoxARGEditValidates_txt = "Edit What It Validates";
	public static string objBoxARGEditValidates_ttt = "Change what the argument validates.";
	public static string objBoxARGLinkToExistReq_txt = "Link to Existing Requirement";
	public static string objBoxARGLinkToExistReq_ttt = "Make an existing requirement a child of this argument.";
	public static string objBoxARGUnlinkChildReq_txt = "Unlink Child Requirement";
	public static string objBoxARGUnlinkChildReq_ttt = "Remove a requirement from this argument's children.";
	public static string objBoxARGAddEv_txt = "Add Evidence";
	public static string objBoxARGAddEv_ttt = "Add evidence that supports the argument.";
	public static string objBoxARGLinkEv_txt = "Link Evidence";
	public static string objBoxARGLinkEv_ttt = "Make existing evidence support this argument.";
	public static string objBoxARGUnlinkEv_txt = "Unlink Evidence";
	public static string objBoxARGUnlinkEv_ttt = "Remove evidence from this argument.";
	public static string objBoxARGAddReq_txt = "Add Requirement";
	public static string objBoxARGAddReq_ttt = "Add a requirement derived from the argument.";
	public static string objBoxARGAddGoal_txt = "Add Goal";
	public static string objBoxARGAddGoal_ttt = "Add a goal derived from the argument.";
}

// the dialogs the box handlers ask with
internal static class BoxAsk
{
	// the text typed, or null on Cancel
	internal static string text(string caption, string label, string text_in, Point loc)
	{
		// Both dialog sizes scale with the application font: a font 15 pixels high gives 390 and
		// 210.
		int fh = GCM.app_font.Height;
		using (InputTextBoxDialog dia = new InputTextBoxDialog(caption, label, text_in, loc, false, fh * 26, fh * 14))
		{
			// Any result other than OK, closing the window included, counts as Cancel and yields
			// null.
			if (dia.ShowDialog() != DialogResult.OK)
			{
				return null;
			}
			return dia.ResultText;
		}
	}

	// a non-empty text (trimmed), or null on Cancel or an empty text (refused with a warning)
	internal static string non_empty_text(string caption, string label, string text_in, Point loc)
	{
		string s = text(caption, label, text_in, loc);
		if (s == null)
		{
			return null;
		}
		// Whitespace-only input such as "   " trims to "" and is refused. Callers get back an
		// already trimmed text, so they can compare it directly with the stored value.
		s = s.Trim();
		if (s.Length == 0)
		{
			using (new AppMessageBoxWarning(GCM.empty_text_txt)) { }
			return null;
		}
		return s;
	}

	// one node out of `nodes` chosen, or null on Cancel; a warning with `none_txt` when there is none
	internal static ModelNode node(Point loc, string title, string label, List<ModelNode> nodes, string none_txt)
	{
		// With an empty list no dialog opens at all; each caller passes a none_txt that names what
		// is missing.
		if (nodes.Count == 0)
		{
			using (new AppMessageBoxWarning(none_txt)) { }
			return null;
		}
		// The texts stay parallel to `nodes`, so the chosen index maps straight back to a node
		// even when two texts look alike. The first item is preselected.
		List<string> items = nodes.ConvertAll(n => Module1.node_choice_text(n));
		int i = choice(loc, title, label, items[0], items);
		return i < 0 ? null : nodes[i];
	}

	// the index of the one of `items` chosen, -1 on Cancel
	internal static int choice(Point loc, string title, string label, string default_item, List<string> items)
	{
		using (InputDialog dia = new InputDialog(loc, title, label, default_item, items))
		{
			if (dia.ShowDialog() != DialogResult.OK)
			{
				return -1;
			}
			// Callers use the index read from the dialog's first combo as an index into `items`.
			return dia.result_combo_index(0);
		}
	}

	// asks for the readiness level (0 .. 9) of `n`; a new one is set and recorded
	internal static void readiness_level(Point loc, string title, string label, ModelNode n)
	{
		// The list holds "0" to "9", so an item's position equals its level: picking "7" gives idx
		// 7. The current level is preselected by its text, and a change is recorded only when a
		// different level is picked.
		List<string> levels = new List<string>();
		for (int i = 0; i <= 9; i++)
		{
			levels.Add(i.ToString());
		}
		int idx = choice(loc, title, label, n.readiness_level.ToString(), levels);
		if (idx >= 0 && idx != n.readiness_level)
		{
			n.readiness_level = idx;
			Module1.record_box_change(n);
		}
	}

	// nodes of `kind` in the project that are not children of `n` and not above it (no cycles)
	internal static List<ModelNode> linkable_children(ModelNode n, NodeKind kind)
	{
		// Collects `n` and every ancestor by following parents. HashSet.Add returns false for a
		// node already seen, so shared ancestors are walked once. `n` itself is in `above`, so it
		// can never be offered as its own child.
		HashSet<ModelNode> above = new HashSet<ModelNode>();
		Stack<ModelNode> todo = new Stack<ModelNode>();
		todo.Push(n);
		while (todo.Count > 0)
		{
			ModelNode p = todo.Pop();
			if (above.Add(p))
			{
				p.parents.ForEach(todo.Push);
			}
		}
		// A candidate that is already above `n` would, once linked below it, close a cycle; a
		// present child would be linked twice. Example: with R1 above A and R2 below it, neither
		// R1 nor R2 is offered for A.
		return Module1.nodes_of_kind(n.project, kind).FindAll(c => !above.Contains(c) && !n.children.Contains(c));
	}

	// nodes of `kind` in the project that are not parents of `n` and not below it (no cycles)
	internal static List<ModelNode> linkable_parents(ModelNode n, NodeKind kind)
	{
		// The mirror of linkable_children, walking down through children. Every descendant and `n`
		// itself are barred as new parents.
		HashSet<ModelNode> below = new HashSet<ModelNode>();
		Stack<ModelNode> todo = new Stack<ModelNode>();
		todo.Push(n);
		while (todo.Count > 0)
		{
			ModelNode c = todo.Pop();
			if (below.Add(c))
			{
				c.children.ForEach(todo.Push);
			}
		}
		return Module1.nodes_of_kind(n.project, kind).FindAll(p => !below.Contains(p) && !n.parents.Contains(p));
	}

	// the clipboard's text, "" when it holds none or cannot be read. Once this program has put a text there, Mono's
	// Clipboard asks for System.String as serialized data too, and throws when the owner answers every format asked
	// for with its text (as xclip does): then the X clipboard is asked for the text alone
	internal static string clipboard_text()
	{
		try
		{
			// A clipboard without text gives "", not null, so callers need no null check.
			return Clipboard.ContainsText() ? Clipboard.GetText() : "";
		}
		catch (Exception)
		{
			try
			{
				BindingFlags bf = BindingFlags.NonPublic | BindingFlags.Static;
				// Mono's XplatUI is internal, so it is reached by reflection. Where the type or a
				// method is not found, the resulting exception lands in the inner catch and gives
				// "".
				Type xp = typeof(Clipboard).Assembly.GetType("System.Windows.Forms.XplatUI");
				object h = xp.GetMethod("ClipboardOpen", bf).Invoke(null, new object[] { false });
				object t = xp.GetMethod("ClipboardRetrieve", bf).Invoke(null, new object[] { h, DataFormats.GetFormat(DataFormats.UnicodeText).Id, null });
				xp.GetMethod("ClipboardClose", bf).Invoke(null, new object[] { h });
				// A result that is not a string also gives "".
				return t as string ?? "";
			}
			catch (Exception)
			{
				return "";
			}
		}
	}

	// one object under `n` for each line of the AI's answer on the clipboard; a warning when there is none
	internal static void answer_from_clipboard(ModelNode n)
	{
		// Only the first object made is passed to record_box_change, so a whole batch of lines is
		// recorded with one call.
		List<ModelNode> made = Module1.objects_from_answer(n, clipboard_text());
		if (made.Count == 0)
		{
			using (new AppMessageBoxWarning(GCM.objBoxREQEmptyClipboard_txt)) { }
			return;
		}
		Module1.record_box_change(made[0]);
	}

	// unlinks `child` from `parent` unless `parent` is its last parent (refused with a warning)
	internal static bool unlink_keeping_a_parent(ModelNode parent, ModelNode child)
	{
		// Counting every parent of any kind, a child with one parent, or none, is refused. It is
		// only unlinked while it keeps at least one other parent.
		if (child.parents.Count <= 1)
		{
			using (new AppMessageBoxWarning(Module1.kind_names[(int)child.kind] + " " + child.uid +
				" has no other parent. Delete it instead.")) { }
			return false;
		}
		// The true result tells the caller that a link was removed and must be recorded.
		Module1.unlink(parent, child);
		return true;
	}
}

partial class objBoxDPR
{
	private void MenuItemRemoveParentReq_Click(object sender, EventArgs e)
	{
		ModelNode d = box_node();
		if (d != null)
		{
			// Only parents that are requirements are offered. unlink_keeping_a_parent still
			// refuses when that requirement is the design problem's only parent.
			List<ModelNode> reqs = d.parents.FindAll(p => p.kind == NodeKind.Requirement);
			ModelNode r = BoxAsk.node(get_diaLoc(), GCM.objBoxDPRRemoveParentReq_txt, "Parent requirement to remove:", reqs,
				"The design problem has no parent requirement.");
			if (r != null && BoxAsk.unlink_keeping_a_parent(r, d))
			{
				Module1.record_box_change(d);
			}
		}
		GC.KeepAlive(this);
	}

	private void MenuItemAddParentReq_Click(object sender, EventArgs e)
	{
		ModelNode d = box_node();
		if (d != null)
		{
			// linkable_parents leaves out current parents and every node below `d`, so link(r, d)
			// below adds neither a duplicate nor a cycle.
			ModelNode r = BoxAsk.node(get_diaLoc(), GCM.objBoxDPRAddParentReq_txt, "Requirement to add as a parent:",
				BoxAsk.linkable_parents(d, NodeKind.Requirement), "There is no other requirement in the project.");
			if (r != null)
			{
				// link takes the parent first, as unlink_keeping_a_parent does.
				Module1.link(r, d);
				Module1.record_box_change(d);
			}
		}
		GC.KeepAlive(this);
	}

	private void MenuItemAddChildOption_Click(object sender, EventArgs e)
	{
		ModelNode d = box_node();
		if (d != null)
		{
			string s = BoxAsk.non_empty_text(GCM.objBoxDPRAddChildOption_txt, "Subject of the new option:", "", get_diaLoc());
			if (s != null)
			{
				Module1.record_box_change(Module1.new_option(d, s));
			}
		}
		GC.KeepAlive(this);
	}

	private void MenuItemAIpromptOnClipboard_Click(object sender, EventArgs e)
	{
		ModelNode d = box_node();
		if (d != null)
		{
			// Only the clipboard changes here; the model stays as it is, so nothing is recorded.
			Clipboard.SetText(Module1.design_problem_prompt(d));
		}
		GC.KeepAlive(this);
	}

	private void MenuItemAIanswerFromClipboard_Click(object sender, EventArgs e)
	{
		ModelNode d = box_node();
		if (d != null)
		{
			BoxAsk.answer_from_clipboard(d);
		}
		GC.KeepAlive(this);
	}
}

partial class objBoxEVD
{
	private void MenuItemChangeReadinessLvl_Click(object sender, EventArgs e)
	{
		ModelNode n = box_node();
		if (n != null)
		{
			// Setting and recording happen inside BoxAsk.readiness_level, and only for a different
			// level.
			BoxAsk.readiness_level(get_diaLoc(), GCM.objBoxEVDChangeReadyLvl_txt, "Readiness level the evidence shows:", n);
		}
		GC.KeepAlive(this);
	}

	private void MenuItemChangeRef_Click(object sender, EventArgs e)
	{
		ModelNode n = box_node();
		if (n != null)
		{
			// A null rd means the evidence has no reference yet; it is shown and compared as "".
			ReferenceData rd = Module1.get_reference_data(n);
			string s = BoxAsk.text(GCM.objBoxEVDChangeRef_txt, "Reference of the evidence (document, link):", rd == null ? "" : rd.text, get_diaLoc());
			// Cancel, or a trimmed text equal to the stored one, changes nothing.
			if (s != null && s.Trim() != (rd == null ? "" : rd.text))
			{
				s = s.Trim();
				// An emptied text sets reference_id to 0 instead of storing an empty reference;
				// any other text goes through set_evidence_reference.
				if (s.Length == 0)
				{
					n.reference_id = 0;
				}
				else
				{
					Module1.set_evidence_reference(n, s);
				}
				Module1.record_box_change(n);
			}
		}
		GC.KeepAlive(this);
	}

	private void objBoxEVD_DoubleClick(object sender, EventArgs e)
	{
		ModelNode n = box_node();
		if (n != null)
		{
			// non_empty_text refuses a blank text, so the evidence remark can be edited but never
			// emptied here.
			string s = BoxAsk.non_empty_text("Edit Evidence", "Evidence:", n.remark, get_diaLoc());
			if (s != null && s != n.remark)
			{
				n.remark = s;
				Module1.record_box_change(n);
			}
		}
		GC.KeepAlive(this);
	}
}

partial class objBoxARG
{
	public unsafe objBoxARG(Node* nd, Panel ppnl, int x_loc, int y_loc, int h_size, int v_size) : base(nd, ppnl, x_loc, y_loc, h_size, v_size)
	{
		try
		{
			// The box's node pointer is kept once more, typed as Argument*, in arg_ptr.
			this.arg_ptr = (Argument*)this.repr_node;

			// Each item follows the same pattern: its handler is held in a field and subscribed,
			// the tooltip is set, and the item is added. The "-" entries split the items into
			// groups for validation and requirements, evidence, and new requirements or goals. The
			// common box items follow last.
			this.menuItemEditValidates = new ToolStripMenuItem(GCM.objBoxARGEditValidates_txt);
				this.evs_eh = new EventHandler(MenuItemEditValidates_Click);
				this.menuItemEditValidates.Click += this.evs_eh;
				this.menuItemEditValidates.ToolTipText = GCM.objBoxARGEditValidates_ttt;
			this.contextMenu.Items.Add(this.menuItemEditValidates);

			this.menuItemLinkToExistReq = new ToolStripMenuItem(GCM.objBoxARGLinkToExistReq_txt);
				this.ter_eh = new EventHandler(MenuItemLinkToExistReq_Click);
				this.menuItemLinkToExistReq.Click += this.ter_eh;
				this.menuItemLinkToExistReq.ToolTipText = GCM.objBoxARGLinkToExistReq_ttt;
			this.contextMenu.Items.Add(this.menuItemLinkToExistReq);

			this.menuItemUnlinkChildReq = new ToolStripMenuItem(GCM.objBoxARGUnlinkChildReq_txt);
				this.ucr_eh = new EventHandler(MenuItemUnlinkChildReq_Click);
				this.menuItemUnlinkChildReq.Click += this.ucr_eh;
				this.menuItemUnlinkChildReq.ToolTipText = GCM.objBoxARGUnlinkChildReq_ttt;
			this.contextMenu.Items.Add(this.menuItemUnlinkChildReq);

			this.contextMenu.Items.Add("-");

			this.menuItemAddEv = new ToolStripMenuItem(GCM.objBoxARGAddEv_txt);
				this.aec_eh = new EventHandler(MenuItemAddEv_Click);
				this.menuItemAddEv.Click += this.aec_eh;
				this.menuItemAddEv.ToolTipText = GCM.objBoxARGAddEv_ttt;
			this.contextMenu.Items.Add(this.menuItemAddEv);

			this.menuItemLinkEv = new ToolStripMenuItem(GCM.objBoxARGLinkEv_txt);
				this.lec_eh = new EventHandler(MenuItemLinkEv_Click);
				this.menuItemLinkEv.Click += this.lec_eh;
				this.menuItemLinkEv.ToolTipText = GCM.objBoxARGLinkEv_ttt;
			this.contextMenu.Items.Add(this.menuItemLinkEv);

			this.menuItemUnlinkEv = new ToolStripMenuItem(GCM.objBoxARGUnlinkEv_txt);
				this.ule_eh = new EventHandler(MenuItemUnlinkEv_Click);
				this.menuItemUnlinkEv.Click += this.ule_eh;
				this.menuItemUnlinkEv.ToolTipText = GCM.objBoxARGUnlinkEv_ttt;
			this.contextMenu.Items.Add(this.menuItemUnlinkEv);

			this.contextMenu.Items.Add("-");

			this.menuItemAddReq = new ToolStripMenuItem(GCM.objBoxARGAddReq_txt);
				this.arc_eh = new EventHandler(MenuItemAddReq_Click);
				this.menuItemAddReq.Click += this.arc_eh;
				this.menuItemAddReq.ToolTipText = GCM.objBoxARGAddReq_ttt;
			this.contextMenu.Items.Add(this.menuItemAddReq);

			this.menuItemAddGoal = new ToolStripMenuItem(GCM.objBoxARGAddGoal_txt);
				this.agc_eh = new EventHandler(MenuItemAddGoal_Click);
				this.menuItemAddGoal.Click += this.agc_eh;
				this.menuItemAddGoal.ToolTipText = GCM.objBoxARGAddGoal_ttt;
			this.contextMenu.Items.Add(this.menuItemAddGoal);

			this.add_objbox_context_menu_items();

			// The same handler serves a double click on the box and on its content text box.
			this.dc_eh = new EventHandler(objBoxARG_DoubleClick); this.DoubleClick += this.dc_eh; this.content_txt_box.DoubleClick += this.dc_eh;

			GC.KeepAlive(this);
		}
		catch
		{
			// Whatever fails during construction, the base is disposed before the exception is
			// rethrown unchanged.
			base.Dispose(true);
			throw;
		}
	}

	private void MenuItemEditValidates_Click(object sender, EventArgs e)
	{
		ModelNode a = box_node();
		if (a != null)
		{
			// Plain text is used here instead of non_empty_text, so what the argument validates
			// may be cleared to "". It is stored trimmed.
			string s = BoxAsk.text(GCM.objBoxARGEditValidates_txt, "What the argument validates:", a.validates, get_diaLoc());
			if (s != null && s.Trim() != a.validates)
			{
				a.validates = s.Trim();
				Module1.record_box_change(a);
			}
		}
		GC.KeepAlive(this);
	}

	private void MenuItemLinkToExistReq_Click(object sender, EventArgs e)
	{
		ModelNode a = box_node();
		if (a != null)
		{
			ModelNode r = BoxAsk.node(get_diaLoc(), GCM.objBoxARGLinkToExistReq_txt, "Requirement to link:",
				BoxAsk.linkable_children(a, NodeKind.Requirement), "There is no requirement that can be linked.");
			if (r != null)
			{
				// The argument becomes the requirement's parent.
				Module1.link(a, r);
				Module1.record_box_change(a);
			}
		}
		GC.KeepAlive(this);
	}

	private void MenuItemUnlinkChildReq_Click(object sender, EventArgs e)
	{
		ModelNode a = box_node();
		if (a != null)
		{
			ModelNode r = BoxAsk.node(get_diaLoc(), GCM.objBoxARGUnlinkChildReq_txt, "Requirement to unlink:",
				Module1.children_of_kind(a, NodeKind.Requirement), "The argument has no child requirement.");
			if (r != null && BoxAsk.unlink_keeping_a_parent(a, r))
			{
				Module1.record_box_change(a);
			}
		}
		GC.KeepAlive(this);
	}

	private void MenuItemAddEv_Click(object sender, EventArgs e)
	{
		ModelNode a = box_node();
		if (a != null)
		{
			string s = BoxAsk.non_empty_text(GCM.objBoxARGAddEv_txt, "Evidence:", "", get_diaLoc());
			if (s != null)
			{
				// The remark is set before record_box_change, so the recorded node already carries
				// its text.
				ModelNode ev = Module1.new_evidence(a);
				ev.remark = s;
				Module1.record_box_change(ev);
			}
		}
		GC.KeepAlive(this);
	}

	private void MenuItemLinkEv_Click(object sender, EventArgs e)
	{
		ModelNode a = box_node();
		if (a != null)
		{
			ModelNode ev = BoxAsk.node(get_diaLoc(), GCM.objBoxARGLinkEv_txt, "Evidence to link:",
				BoxAsk.linkable_children(a, NodeKind.Evidence), "There is no evidence that can be linked.");
			if (ev != null)
			{
				// linkable_children has already left out evidence above the argument and evidence
				// already linked to it.
				Module1.link(a, ev);
				Module1.record_box_change(a);
			}
		}
		GC.KeepAlive(this);
	}

	private void MenuItemUnlinkEv_Click(object sender, EventArgs e)
	{
		ModelNode a = box_node();
		if (a != null)
		{
			ModelNode ev = BoxAsk.node(get_diaLoc(), GCM.objBoxARGUnlinkEv_txt, "Evidence to unlink:",
				Module1.children_of_kind(a, NodeKind.Evidence), "The argument has no evidence.");
			if (ev != null && BoxAsk.unlink_keeping_a_parent(a, ev))
			{
				Module1.record_box_change(a);
			}
		}
		GC.KeepAlive(this);
	}

	private void MenuItemAddReq_Click(object sender, EventArgs e)
	{
		ModelNode a = box_node();
		if (a != null)
		{
			// The same call makes a requirement or, with true, a goal (see MenuItemAddGoal_Click).
			Module1.record_box_change(Module1.new_mandate_requirement(a, false));
		}
		GC.KeepAlive(this);
	}

	private void MenuItemAddGoal_Click(object sender, EventArgs e)
	{
		ModelNode a = box_node();
		if (a != null)
		{
			Module1.record_box_change(Module1.new_mandate_requirement(a, true));
		}
		GC.KeepAlive(this);
	}

	// double click edits the argument's text
	private void objBoxARG_DoubleClick(object sender, EventArgs e)
	{
		ModelNode a = box_node();
		if (a != null)
		{
			string s = BoxAsk.non_empty_text("Edit Argument", "Argument:", a.remark, get_diaLoc());
			if (s != null && s != a.remark)
			{
				a.remark = s;
				Module1.record_box_change(a);
			}
		}
		GC.KeepAlive(this);
	}
}

partial class objBoxOPT
{
	public unsafe objBoxOPT(Node* nd, Panel ppnl, int x_loc, int y_loc, int h_size, int v_size) : base(nd, ppnl, x_loc, y_loc, h_size, v_size)
	{
		try
		{
			// The box's node pointer is kept once more, typed as Option*, in opt_ptr.
			this.opt_ptr = (Option*)this.repr_node;

			// Built like the argument box menu: change subject; then sub-option and the two
			// integration requirements; then the argument items; then the common box items.
			this.menuItemChangeSubject = new ToolStripMenuItem(GCM.objBoxOPTChangeSubject_txt);
				this.csc_eh = new EventHandler(MenuItemChangeSubject_Click);
				this.menuItemChangeSubject.Click += this.csc_eh;
				this.menuItemChangeSubject.ToolTipText = GCM.objBoxOPTChangeSubject_ttt;
			this.contextMenu.Items.Add(this.menuItemChangeSubject);

			this.contextMenu.Items.Add("-");

			this.menuItemAddSubOption = new ToolStripMenuItem(GCM.objBoxOPTAddSubOption_txt);
				this.aso_eh = new EventHandler(MenuItemAddSubOption_Click);
				this.menuItemAddSubOption.Click += this.aso_eh;
				this.menuItemAddSubOption.ToolTipText = GCM.objBoxOPTAddSubOption_ttt;
			this.contextMenu.Items.Add(this.menuItemAddSubOption);

			this.menuItemAddSubOptIntReq = new ToolStripMenuItem(GCM.objBoxOPTAddSubOptIntReq_txt);
				this.asoir_eh = new EventHandler(MenuItemAddSubOptIntReq_Click);
				this.menuItemAddSubOptIntReq.Click += this.asoir_eh;
				this.menuItemAddSubOptIntReq.ToolTipText = GCM.objBoxOPTAddSubOptIntReq_ttt;
			this.contextMenu.Items.Add(this.menuItemAddSubOptIntReq);

			this.menuItemAddDprIntReq = new ToolStripMenuItem(GCM.objBoxOPTAddDprIntReq_txt);
				this.adprir_eh = new EventHandler(MenuItemAddDprIntReq_Click);
				this.menuItemAddDprIntReq.Click += this.adprir_eh;
				this.menuItemAddDprIntReq.ToolTipText = GCM.objBoxOPTAddDprIntReq_ttt;
			this.contextMenu.Items.Add(this.menuItemAddDprIntReq);

			this.contextMenu.Items.Add("-");

			this.menuItemAddChildArgument = new ToolStripMenuItem(GCM.objBoxOPTAddChildArgument_txt);
				this.aca_eh = new EventHandler(MenuItemAddChildArgument_Click);
				this.menuItemAddChildArgument.Click += this.aca_eh;
				this.menuItemAddChildArgument.ToolTipText = GCM.objBoxOPTAddChildArgument_ttt;
			this.contextMenu.Items.Add(this.menuItemAddChildArgument);

			this.menuItemAddChildArguments = new ToolStripMenuItem(GCM.objBoxOPTAddChildArguments_txt);
				this.acs_eh = new EventHandler(MenuItemAddChildArguments_Click);
				this.menuItemAddChildArguments.Click += this.acs_eh;
				this.menuItemAddChildArguments.ToolTipText = GCM.objBoxOPTAddChildArguments_ttt;
			this.contextMenu.Items.Add(this.menuItemAddChildArguments);

			this.add_objbox_context_menu_items();

			// A double click on the box or its content text box runs the Change Subject handler.
			this.dc_eh = new EventHandler(MenuItemChangeSubject_Click); this.DoubleClick += this.dc_eh; this.content_txt_box.DoubleClick += this.dc_eh;

			GC.KeepAlive(this);
		}
		catch
		{
			base.Dispose(true);
			throw;
		}
	}

	private void MenuItemChangeSubject_Click(object sender, EventArgs e)
	{
		ModelNode o = box_node();
		if (o != null)
		{
			string s = BoxAsk.non_empty_text(GCM.objBoxOPTChangeSubject_txt, "Subject of the option:", o.name, get_diaLoc());
			if (s != null && s != o.name)
			{
				o.name = s;
				Module1.record_box_change(o);
			}
		}
		GC.KeepAlive(this);
	}

	private void MenuItemAddSubOption_Click(object sender, EventArgs e)
	{
		ModelNode o = box_node();
		if (o != null)
		{
			string s = BoxAsk.non_empty_text(GCM.objBoxOPTAddSubOption_txt, "Subject of the sub-option:", "", get_diaLoc());
			if (s != null)
			{
				// The same call that adds an option under a design problem, here with the option
				// as parent.
				Module1.record_box_change(Module1.new_option(o, s));
			}
		}
		GC.KeepAlive(this);
	}

	private void MenuItemAddSubOptIntReq_Click(object sender, EventArgs e)
	{
		ModelNode o = box_node();
		if (o != null)
		{
			// 1 is the value the Sub-Option Integration Requirement item passes; the Design
			// Problem item passes 2.
			Module1.record_box_change(Module1.new_integration_requirement(o, 1));
		}
		GC.KeepAlive(this);
	}

	private void MenuItemAddDprIntReq_Click(object sender, EventArgs e)
	{
		ModelNode o = box_node();
		if (o != null)
		{
			Module1.record_box_change(Module1.new_integration_requirement(o, 2));
		}
		GC.KeepAlive(this);
	}

	private void MenuItemAddChildArgument_Click(object sender, EventArgs e)
	{
		ModelNode o = box_node();
		if (o != null)
		{
			string s = BoxAsk.non_empty_text(GCM.objBoxOPTAddChildArgument_txt, "Argument:", "", get_diaLoc());
			if (s != null)
			{
				Module1.record_box_change(Module1.new_argument(o, s));
			}
		}
		GC.KeepAlive(this);
	}

	private void MenuItemAddChildArguments_Click(object sender, EventArgs e)
	{
		ModelNode o = box_node();
		if (o != null)
		{
			// On Cancel s is null, and non_empty_lines gets that null.
			string s = BoxAsk.text(GCM.objBoxOPTAddChildArguments_txt, "Arguments, one per line:", "", get_diaLoc());
			List<string> lines = Module1.non_empty_lines(s);
			// Only a text that was entered but has no non-empty line is warned about; a Cancel
			// ends silently.
			if (s != null && lines.Count == 0)
			{
				using (new AppMessageBoxWarning(GCM.empty_text_txt)) { }
			}
			else if (lines.Count > 0)
			{
				// Each line becomes its own argument under the option, in order. With three lines,
				// three arguments are made, and only the last one is passed to record_box_change.
				ModelNode last = null;
				foreach (string l in lines)
				{
					last = Module1.new_argument(o, l);
				}
				Module1.record_box_change(last);
			}
		}
		GC.KeepAlive(this);
	}
}
