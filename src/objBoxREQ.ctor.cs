/*
 * Builds the requirement box's context menu and implements its handlers. The constructor first
 * reinterprets the represented node as a Requirement pointer. It then appends, in order, the items
 * for why, design problems, arguments and allocation, a separator, and the two clipboard items for
 * a prompt and its answer. Next come the items from add_objbox_context_menu_items. Finally it
 * makes a double-click edit the capability. Each handler fetches the box's model node, stops when
 * it is null, asks through BoxAsk and passes what changed to Module1.record_box_change. GCM holds
 * the captions, tooltips and warning texts.
 */
using System;
using System.Windows.Forms;

// the requirement box: AI prompt and answer, why, design problems, arguments, allocation
internal partial class objBoxREQ
{
	/// <summary>
	/// Items are appended to whatever the context menu already holds after the base constructor, so
	/// their order here is the order the user sees below those.
	/// </summary>
	public unsafe objBoxREQ(Node* nd, Panel ppnl, int x_loc, int y_loc, int h_size, int v_size) : base(nd, ppnl, x_loc, y_loc, h_size, v_size)
	{
		try
		{
			// req_ptr is repr_node viewed as a Requirement pointer; no kind check is made first.
			this.req_ptr = (Requirement*) this.repr_node;
			// Called before any requirement item is added, so it acts on the items the base
			// constructor left in the menu.
			Module1.end_with_separator(this.contextMenu.Items);

			this.menuItemShowWhy = new ToolStripMenuItem(GCM.objBoxREQShowWhy_txt);
				// The delegate is kept in a field as well as subscribed, so the same instance
				// stays reachable by the box; the same pattern holds for every item below.
				this.swy_eh = new EventHandler(MenuItemShowWhy_Click);
				this.menuItemShowWhy.Click += this.swy_eh;
				this.menuItemShowWhy.ToolTipText = GCM.objBoxREQShowWhy_ttt;
			this.contextMenu.Items.Add(this.menuItemShowWhy);

			this.menuItemAddDesignProblem = new ToolStripMenuItem(GCM.objBoxREQAddDesignProblem_txt);
				this.adp_eh = new EventHandler(MenuItemAddDesignProblem_Click);
				this.menuItemAddDesignProblem.Click += this.adp_eh;
				this.menuItemAddDesignProblem.ToolTipText = GCM.objBoxREQAddDesignProblem_ttt;
			this.contextMenu.Items.Add(this.menuItemAddDesignProblem);

			this.menuItemAddToDesignProblem = new ToolStripMenuItem(GCM.objBoxREQAddToDesignProblem_txt);
				this.atd_eh = new EventHandler(MenuItemAddToDesignProblem_Click);
				this.menuItemAddToDesignProblem.Click += this.atd_eh;
				this.menuItemAddToDesignProblem.ToolTipText = GCM.objBoxREQAddToDesignProblem_ttt;
			this.contextMenu.Items.Add(this.menuItemAddToDesignProblem);

			this.menuItemAddArgument = new ToolStripMenuItem(GCM.objBoxREQAddArgument_txt);
				this.aac_eh = new EventHandler(MenuItemAddArgument_Click);
				this.menuItemAddArgument.Click += this.aac_eh;
				this.menuItemAddArgument.ToolTipText = GCM.objBoxREQAddArgument_ttt;
			this.contextMenu.Items.Add(this.menuItemAddArgument);

			this.menuItemEditAllocateReq = new ToolStripMenuItem(GCM.objBoxREQEditAllocateReq_txt);
				this.ear_eh = new EventHandler(MenuItemEditAllocateReq_Click);
				this.menuItemEditAllocateReq.Click += this.ear_eh;
				this.menuItemEditAllocateReq.ToolTipText = GCM.objBoxREQEditAllocateReq_ttt;
			this.contextMenu.Items.Add(this.menuItemEditAllocateReq);

			// ToolStripItemCollection.Add("-") creates a separator, which sets the two clipboard
			// items apart from the editing items.
			this.contextMenu.Items.Add("-");

			this.menuItemAIpromptOnClipboard = new ToolStripMenuItem(GCM.objBoxREQAIpromptOnClipboard_txt);
				this.aip_eh = new EventHandler(MenuItemAIpromptOnClipboard_Click);
				this.menuItemAIpromptOnClipboard.Click += this.aip_eh;
				this.menuItemAIpromptOnClipboard.ToolTipText = GCM.objBoxREQAIpromptOnClipboard_ttt;
			this.contextMenu.Items.Add(this.menuItemAIpromptOnClipboard);

			this.menuItemAIanswerFromClipboard = new ToolStripMenuItem(GCM.objBoxREQAIanswerFromClipboard_txt);
				this.aia_eh = new EventHandler(MenuItemAIanswerFromClipboard_Click);
				this.menuItemAIanswerFromClipboard.Click += this.aia_eh;
				this.menuItemAIanswerFromClipboard.ToolTipText = GCM.objBoxREQAIanswerFromClipboard_ttt;
			this.contextMenu.Items.Add(this.menuItemAIanswerFromClipboard);

			// The items shared with other boxes come after all the requirement-specific ones.
			this.add_objbox_context_menu_items();

			// A single delegate serves both the box and its text box, so double-clicking either
			// one opens the capability edit.
			this.dc_eh = new EventHandler(MenuItemChangeCapability_Click);
			this.DoubleClick += this.dc_eh;
			this.content_txt_box.DoubleClick += this.dc_eh;

			// GC.KeepAlive keeps the box reachable until this point; every handler in this file
			// ends the same way.
			GC.KeepAlive(this);
		}
		catch
		{
			// If building the menu throws, the partly built box is disposed before the exception
			// is rethrown unchanged.
			base.Dispose(true);
			throw;
		}
	}

	private void MenuItemAIpromptOnClipboard_Click(object sender, EventArgs e)
	{
		ModelNode n = this.box_node();
		if (n != null)
		{
			// Clipboard.SetText replaces the whole clipboard content and throws
			// ArgumentNullException if the prompt is null or empty.
			Clipboard.SetText(Module1.requirement_prompt(n));
		}
		GC.KeepAlive(this);
	}

	private void MenuItemAIanswerFromClipboard_Click(object sender, EventArgs e)
	{
		ModelNode n = this.box_node();
		if (n != null)
		{
			// Reading and interpreting the clipboard is left entirely to
			// BoxAsk.answer_from_clipboard, which receives only the node.
			BoxAsk.answer_from_clipboard(n);
		}
		GC.KeepAlive(this);
	}

	private void MenuItemAddToDesignProblem_Click(object sender, EventArgs e)
	{
		ModelNode n = this.box_node();
		if (n == null)
		{
			return;
		}
		// The choices come from BoxAsk.linkable_children filtered to design problems. The
		// no-design-problem text is passed along with them, and the caption reuses the menu item's
		// text.
		ModelNode d = BoxAsk.node(this.get_diaLoc(), GCM.objBoxREQAddToDesignProblem_txt, "Design problem " + n.uid + " belongs to:",
			BoxAsk.linkable_children(n, NodeKind.DesignProblem), GCM.objBoxREQNoDesignProblem_txt);
		if (d != null)
		{
			// The link goes from the requirement to the chosen design problem, and the change is
			// recorded on the design problem rather than on the requirement.
			Module1.link(n, d);
			Module1.record_box_change(d);
		}
		GC.KeepAlive(this);
	}

	private void MenuItemAddArgument_Click(object sender, EventArgs e)
	{
		ModelNode n = this.box_node();
		if (n == null)
		{
			return;
		}
		// The default text is empty, so every argument starts blank; a null answer adds nothing.
		string t = BoxAsk.non_empty_text(GCM.objBoxREQAddArgument_txt, "Argument for " + n.uid + ":", "", this.get_diaLoc());
		if (t != null)
		{
			// new_argument builds the argument from n and the typed text, and the node it returns
			// is what gets recorded.
			Module1.record_box_change(Module1.new_argument(n, t));
		}
		GC.KeepAlive(this);
	}

	private void MenuItemEditAllocateReq_Click(object sender, EventArgs e)
	{
		ModelNode n = this.box_node();
		if (n == null)
		{
			return;
		}
		string t = BoxAsk.text(GCM.objBoxREQEditAllocateReq_txt, "Requirement allocated to " + n.uid + ":", n.allocation, this.get_diaLoc());
		// Asked with BoxAsk.text, not non_empty_text, like the description; compared and stored
		// trimmed, so surrounding spaces alone record nothing.
		if (t != null && t.Trim() != n.allocation)
		{
			n.allocation = t.Trim();
			Module1.record_box_change(n);
		}
		GC.KeepAlive(this);
	}
}

internal static partial class GCM
{
	/// <summary>
	/// Captions (_txt) and tooltips (_ttt) of the requirement box; they are public static fields,
	/// not constants or readonly, so any code may reassign them.
	/// </summary>
	public static string objBoxREQShowWhy_txt = "Show Why";
	public static string objBoxREQShowWhy_ttt = "Show the chain of objects the requirement comes from.";
	public static string objBoxREQAddDesignProblem_txt = "Add Design Problem";
	public static string objBoxREQAddDesignProblem_ttt = "Add a design problem that must be solved to fulfil the requirement.";
	public static string objBoxREQAddToDesignProblem_txt = "Add to Design Problem";
	public static string objBoxREQAddToDesignProblem_ttt = "Make an existing design problem serve this requirement too.";
	public static string objBoxREQAddArgument_txt = "Add Argument";
	public static string objBoxREQAddArgument_ttt = "Add an argument about the requirement.";
	public static string objBoxREQEditAllocateReq_txt = "Edit Allocated Requirement";
	public static string objBoxREQEditAllocateReq_ttt = "Edit the requirement this one is allocated to.";
	public static string objBoxREQAIpromptOnClipboard_txt = "AI Prompt to Clipboard";
	public static string objBoxREQAIpromptOnClipboard_ttt = "Put a prompt asking for design problems on the clipboard.";
	public static string objBoxREQAIanswerFromClipboard_txt = "AI Answer from Clipboard";
	public static string objBoxREQAIanswerFromClipboard_ttt = "Add one design problem for each line of the clipboard.";
	public static string objBoxREQEmptyClipboard_txt = "The clipboard holds no text: copy the AI's answer first.";
	public static string objBoxREQNoDesignProblem_txt = "There is no other design problem in the project.";
}
