/*
 * Holds the common part of every object box. InitializeComponents builds the box's controls and
 * adds the box to its parent panel. box_colors picks the colours for the node's kind.
 * add_objbox_context_menu_items appends the shared menu entries after any entries a subclass has
 * already added. Every handler looks up the node again through box_node and does nothing if it is
 * gone; edits are reported through Module1.record_box_change. set_comment_icon and
 * set_validity_icon refresh the buttons from the node's current state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

// the base of every object box: title, text, comment and validity buttons, the common right-click menu
public partial class objBox
{
	private Font box_font;

	// the validity button's font, made anew each time the icon is set
	private Font validity_font;

	/// <summary>
	/// The box joins parent_panel here, so callers must not add it a second time. When the node
	/// cannot be found, the title, text and uid are empty and the default colours are used.
	/// </summary>
	private unsafe void InitializeComponents()
	{
		ModelNode n = Module1.get_node(repr_node);

		this.Location = new Point(x_loc, y_loc);
		this.Size = new Size(h_size, v_size);
		this.DoubleBuffered = true;
		this.layered_box_nodes = new List<ManagedNode>();
		this.repr_node_uid = n == null ? "" : n.uid;
		parent_panel.Controls.Add(this);

		Color back_color, fore_color;
		box_colors(n, out back_color, out fore_color);
		Color border_color = GCM.box_border_color;
		this.BackColor = back_color;

		this.title_lbl_txt = n == null ? "" : Module1.get_node_title(n);

		this.content_txt_box = new AppScrollLabel(this, n == null ? "" : Module1.get_node_text(n), GCM.mp_font,
			3, 20, Math.Max(1, h_size - 8), Math.Max(1, v_size - 24));

		this.hor_line_pnl = new Panel();
		this.hor_line_pnl.BackColor = border_color;
		this.Controls.Add(this.hor_line_pnl);

		this.validityButton = new Button();
		this.validityButton.FlatStyle = FlatStyle.Flat;
		this.validityButton.FlatAppearance.BorderSize = 1;
		this.validityButton.Padding = new Padding(0);
		this.validityButton.TabStop = false;
		this.Controls.Add(this.validityButton);

		this.commentButton = new Button();
		this.commentButton.FlatStyle = FlatStyle.Flat;
		this.commentButton.FlatAppearance.BorderSize = 1;
		this.commentButton.FlatAppearance.BorderColor = GCM.box_border_color;
		this.commentButton.BackColor = back_color;
		this.commentButton.TabStop = false;
		this.cbn_mc = new MouseEventHandler(commentButton_Click);
		this.commentButton.MouseClick += this.cbn_mc;
		this.Controls.Add(this.commentButton);

		this.tooltip = new ToolTip();
		// The node's tooltip is set on both the box and the text area, and only when it is not
		// empty; the comment button always gets its own tooltip.
		if (n != null && n.tooltip.Length > 0)
		{
			this.tooltip.SetToolTip(this, n.tooltip);
			this.tooltip.SetToolTip(this.content_txt_box, n.tooltip);
		}
		this.tooltip.SetToolTip(this.commentButton, "Comments");

		this.contextMenu = new ContextMenuStrip();

		// Clicks on the box and on its text area go to the same handler, each through its own
		// delegate instance.
		this.tll_mc = new MouseEventHandler(objBox_MouseClick);
		this.MouseClick += this.tll_mc;
		this.ctb_mc = new MouseEventHandler(objBox_MouseClick);
		this.content_txt_box.MouseClick += this.ctb_mc;

		// a font of its own: the main panel disposes GCM.mp_font whenever it is rebuilt,
		// while boxes in other windows (related objects, search results) live on
		this.box_font = (Font)GCM.mp_font.Clone();
		// When the box is disposed, it disposes its own font copy and the last validity font.
		this.Disposed += (s, e) => { if (box_font != null) { box_font.Dispose(); box_font = null; } validity_font?.Dispose(); };
		set_font(this.box_font);
		set_colors(ref back_color, ref fore_color, ref border_color);

		GC.KeepAlive(this);
	}

	// the box and text colours of a node's kind
	private static void box_colors(ModelNode n, out Color back, out Color fore)
	{
		// These defaults apply to a null node and to any kind the switch does not list.
		back = GCM.box_color_par;
		fore = GCM.txt_color_par;
		if (n == null)
		{
			return;
		}
		switch (n.kind)
		{
			case NodeKind.Project: back = GCM.box_color_prj; fore = GCM.txt_color_prj; break;
			case NodeKind.UserStory: back = GCM.box_color_usy; fore = GCM.txt_color_usy; break;
			case NodeKind.Mandate: back = GCM.box_color_man; fore = GCM.txt_color_man; break;
			case NodeKind.Requirement:
				// A requirement with a nonzero int_req_kind takes the opt_inv colours instead of
				// the requirement colours.
				if (n.int_req_kind != 0) { back = GCM.box_color_opt_inv; fore = GCM.txt_color_opt_inv; }
				else { back = GCM.box_color_req; fore = GCM.txt_color_req; }
				break;
			case NodeKind.DesignProblem: back = GCM.box_color_dpr; fore = GCM.txt_color_dpr; break;
			case NodeKind.Option: back = GCM.box_color_opt_opt; fore = GCM.txt_color_opt_opt; break;
			case NodeKind.Argument: back = GCM.box_color_arg; fore = GCM.txt_color_arg; break;
			case NodeKind.Evidence: back = GCM.box_color_evd; fore = GCM.txt_color_evd; break;
		}
	}

	public unsafe void add_objbox_context_menu_items()
	{
		// Subclass entries are added before this call, so a separator divides them from the shared
		// entries that follow.
		Module1.end_with_separator(this.contextMenu.Items);

		menuItemCopyText = new ToolStripMenuItem(GCM.objBoxCopyText_txt);
			ctxt_eh = new EventHandler(MenuItemCopyText_Click);
			menuItemCopyText.Click += ctxt_eh;
			menuItemCopyText.ToolTipText = GCM.objBoxCopyText_ttt;
		contextMenu.Items.Add(menuItemCopyText);

		menuItemSelectObj = new ToolStripMenuItem(GCM.objBoxSelectObj_txt);
			soc_eh = new EventHandler(MenuItemSelectObj_Click);
			menuItemSelectObj.Click += soc_eh;
			menuItemSelectObj.ToolTipText = GCM.objBoxSelectObj_ttt;
		contextMenu.Items.Add(menuItemSelectObj);

		menuItemDeSelectObj = new ToolStripMenuItem(GCM.objBoxDeSelectObj_txt);
			deo_eh = new EventHandler(MenuItemDeSelectObj_Click);
			menuItemDeSelectObj.Click += deo_eh;
			menuItemDeSelectObj.ToolTipText = GCM.objBoxDeSelectObj_ttt;
		contextMenu.Items.Add(menuItemDeSelectObj);

		menuItemDelete = new ToolStripMenuItem(GCM.objBoxDelete_txt);
			dec_eh = new EventHandler(MenuItemDelete_Click);
			menuItemDelete.Click += dec_eh;
			menuItemDelete.ToolTipText = GCM.objBoxDelete_ttt;
		contextMenu.Items.Add(menuItemDelete);

		menuItemModifyTooltip = new ToolStripMenuItem(GCM.objBoxModifyTooltip_txt);
			mtt_eh = new EventHandler(MenuItemModifyTooltip_Click);
			menuItemModifyTooltip.Click += mtt_eh;
			menuItemModifyTooltip.ToolTipText = GCM.objBoxModifyTooltip_ttt;
		contextMenu.Items.Add(menuItemModifyTooltip);

		menuItemShowRelatedObj = new ToolStripMenuItem(GCM.objBoxShowRelatedObj_txt);
			sro_eh = new EventHandler(MenuItemShowRelatedObj_Click);
			menuItemShowRelatedObj.Click += sro_eh;
			menuItemShowRelatedObj.ToolTipText = GCM.objBoxShowRelatedObj_ttt;
		contextMenu.Items.Add(menuItemShowRelatedObj);

		menuItemShowUID = new ToolStripMenuItem(GCM.objBoxShowUID_txt);
			sid_eh = new EventHandler(MenuItemShowUID_Click);
			menuItemShowUID.Click += sid_eh;
			menuItemShowUID.ToolTipText = GCM.objBoxShowUID_ttt;
		contextMenu.Items.Add(menuItemShowUID);

		ModelNode n = Module1.get_node(repr_node);
		// The hide/show entry is offered only when the node has children when the menu is built.
		if (n != null && n.children.Count > 0)
		{
			add_hide_show_context_menu_item();
		}

		GC.KeepAlive(this);
	}

	// the node the box shows, or null when it is gone
	internal unsafe ModelNode box_node()
	{
		return repr_node == null ? null : Module1.get_node(repr_node);
	}

	private unsafe void MenuItemCopyText_Click(object sender, EventArgs e)
	{
		ModelNode n = box_node();
		if (n != null)
		{
			string t = Module1.get_node_text(n);
			// The clipboard is cleared for empty text, because Clipboard.SetText rejects an empty
			// string.
			if (t.Length > 0)
			{
				Clipboard.SetText(t);
			}
			else
			{
				Clipboard.Clear();
			}
		}
		GC.KeepAlive(this);
	}

	private unsafe void MenuItemSelectObj_Click(object sender, EventArgs e)
	{
		ModelNode n = box_node();
		if (n != null && GCM.mf != null)
		{
			// Converts the uid to a native string for the main form call, then frees it right
			// after.
			std.wstring* uid = Module1.make_wstring(n.uid);
			GCM.mf.select_node_with_uid(uid);
			Module1.delete(uid, 8);
		}
		GC.KeepAlive(this);
	}

	private unsafe void MenuItemDeSelectObj_Click(object sender, EventArgs e)
	{
		ModelNode n = box_node();
		if (n != null && GCM.mf != null)
		{
			std.wstring* uid = Module1.make_wstring(n.uid);
			GCM.mf.deselect_node_with_uid(uid);
			Module1.delete(uid, 8);
		}
		GC.KeepAlive(this);
	}

	private unsafe void MenuItemDelete_Click(object sender, EventArgs e)
	{
		ModelNode n = box_node();
		if (n == null)
		{
			return;
		}
		// Project nodes are refused with a warning before any confirmation is asked.
		if (n.kind == NodeKind.Project)
		{
			using (new AppMessageBoxWarning(GCM.objBoxDeleteProject_txt)) { }
			GC.KeepAlive(this);
			return;
		}
		DialogResult res;
		using (AppMessageBoxQuestion q = new AppMessageBoxQuestion("Delete " + Module1.get_node_title(n) + "?\nChildren left without a parent are deleted too.", "delete"))
		{
			res = q.DialogResult;
		}
		if (res == DialogResult.Yes)
		{
			// The project is read before delete_node so that the change is recorded against the
			// project rather than against the removed node.
			ModelProject prj = n.project;
			Module1.delete_node(n);
			Module1.record_box_change(prj);
		}
		GC.KeepAlive(this);
	}

	private unsafe void MenuItemModifyTooltip_Click(object sender, EventArgs e)
	{
		ModelNode n = box_node();
		if (n == null)
		{
			return;
		}
		string t = BoxAsk.text(GCM.objBoxModifyTooltip_txt, "Tooltip of " + n.uid + ":", n.tooltip, get_diaLoc());
		// A null answer leaves the tooltip unchanged; a changed answer is stored trimmed.
		if (t != null && t != n.tooltip)
		{
			n.tooltip = t.Trim();
			Module1.record_box_change(n);
		}
		GC.KeepAlive(this);
	}

	private unsafe void MenuItemShowUID_Click(object sender, EventArgs e)
	{
		ModelNode n = box_node();
		if (n != null)
		{
			using (new AppMessageBoxInfo("UID: " + n.uid)) { }
		}
		GC.KeepAlive(this);
	}

	private unsafe void MenuItemHideShowNodes_Click(object sender, EventArgs e)
	{
		ModelNode n = box_node();
		if (n != null)
		{
			// Flips the node's hide_children flag and records the change so the display can follow
			// it.
			n.hide_children = !n.hide_children;
			Module1.record_box_change(n);
		}
		GC.KeepAlive(this);
	}

	public unsafe void set_comment_icon()
	{
		if (commentButton == null || GCM.mf == null)
		{
			return;
		}
		ModelNode n = box_node();
		// The icon size is tfh, but at least 4. It shows the comment-text image when the node has
		// comments and the comment-plus image otherwise.
		int size = Math.Max(4, tfh);
		commentButton.Image = n != null && n.comments.Count > 0
			? GCM.mf.get_cs_comment_text_10(size)
			: GCM.mf.get_cs_comment_plus_10(size);
		GC.KeepAlive(this);
	}

	public unsafe void set_validity_icon()
	{
		if (validityButton == null)
		{
			return;
		}
		ModelNode n = box_node();
		// Only mandate and evidence boxes show the button; for every other kind, and for a missing
		// node, it is hidden.
		if (n == null || (n.kind != NodeKind.Mandate && n.kind != NodeKind.Evidence))
		{
			validityButton.Visible = false;
			return;
		}
		int lvl = Math.Max(0, Math.Min(9, n.readiness_level));
		validityButton.Visible = true;
		validityButton.Text = lvl.ToString();
		Font old_font = validity_font;
		// The font size is half of tfh less 2, but at least 5 pixels: tfh 20 gives 9. The old font
		// is disposed only after the new one is assigned, so the button never holds a disposed
		// font.
		validityButton.Font = validity_font = new Font(FontFamily.GenericSansSerif, Math.Max(5f, (tfh - 2) * 0.5f), FontStyle.Bold, GraphicsUnit.Pixel);
		old_font?.Dispose();
		validityButton.Padding = new Padding(0);
		// red (0) over yellow to green (9)
		int r = lvl <= 4 ? 230 : 230 - (lvl - 4) * 40;
		int g = lvl >= 4 ? 200 : 60 + lvl * 35;
		validityButton.BackColor = Color.FromArgb(Math.Max(0, r), g, 60);
		validityButton.ForeColor = Color.Black;
		if (tooltip != null)
		{
			tooltip.SetToolTip(validityButton, "Readiness level " + lvl);
		}
		GC.KeepAlive(this);
	}

	public unsafe bool is_alive()
	{
		// A box is alive only if it is not disposed, still has a node, and that node is still
		// listed in its project's nodes.
		if (IsDisposed || repr_node == null)
		{
			return false;
		}
		ModelNode n = Module1.get_node(repr_node);
		return n != null && n.project != null && n.project.nodes.Contains(n);
	}
}

internal static partial class GCM
{
	/// <summary>
	/// The menu texts (_txt) and tooltip texts (_ttt) used by add_objbox_context_menu_items.
	/// </summary>
	public static string objBoxCopyText_txt = "Copy Text";
	public static string objBoxCopyText_ttt = "Copy the text of the object to the clipboard.";
	public static string objBoxSelectObj_txt = "Select";
	public static string objBoxSelectObj_ttt = "Select the object in the tree.";
	public static string objBoxDeSelectObj_txt = "Deselect";
	public static string objBoxDeSelectObj_ttt = "Deselect the object in the tree.";
	public static string objBoxDelete_txt = "Delete";
	public static string objBoxDelete_ttt = "Delete the object and its children that have no other parent.";
	public static string objBoxDeleteProject_txt = "The project itself cannot be deleted.";
	public static string objBoxModifyTooltip_txt = "Modify Tooltip";
	public static string objBoxModifyTooltip_ttt = "Change the tooltip the object shows.";
	public static string objBoxShowRelatedObj_txt = "Show Related Objects";
	public static string objBoxShowRelatedObj_ttt = "Show the object's parents and children.";
	public static string objBoxShowUID_txt = "Show UID";
	public static string objBoxShowUID_ttt = "Show the unique identifier of the object.";
}
