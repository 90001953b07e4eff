/*
 * Builds the box for a mandate node on top of the common objBox. The constructor adds the
 * mandate's own menu entries first: remark, readiness level, an optional derive-requirement entry
 * and evidence review. It then calls add_objbox_context_menu_items so that the shared entries
 * follow. Double-clicking the box or its text edits the remark, and clicking the validity button
 * opens the readiness level editor. Each handler looks up the node again and does nothing if it is
 * gone.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

// the mandate box: remark, readiness level, derived requirement, evidence review
internal partial class objBoxMAN
{
	public unsafe objBoxMAN(Node* nd, Panel ppnl, int x_loc, int y_loc, int h_size, int v_size) : base(nd, ppnl, x_loc, y_loc, h_size, v_size)
	{
		try
		{
			// The node pointer is kept as a Mandate pointer for the evidence review dialog.
			this.man_ptr = (Mandate*) this.repr_node;
			ModelNode n = this.box_node();

			this.menuItemChangeRemark = new ToolStripMenuItem(GCM.objBoxMANChangeRemark_txt);
				this.crc_eh = new EventHandler(MenuItemChangeRemark_Click);
				this.menuItemChangeRemark.Click += this.crc_eh;
				this.menuItemChangeRemark.ToolTipText = GCM.objBoxMANChangeRemark_ttt;
			this.contextMenu.Items.Add(this.menuItemChangeRemark);

			this.menuItemChangeReadinessLvl = new ToolStripMenuItem(GCM.objBoxMANChangeReadinessLvl_txt);
				this.crl_eh = new EventHandler(MenuItemChangeReadinessLvl_Click);
				this.menuItemChangeReadinessLvl.Click += this.crl_eh;
				this.menuItemChangeReadinessLvl.ToolTipText = GCM.objBoxMANChangeReadinessLvl_ttt;
			this.contextMenu.Items.Add(this.menuItemChangeReadinessLvl);

			// The derive entry is added only when the mandate has a user story that has no derived
			// requirement yet. This is decided once, when the box is built.
			ModelNode usy = n == null ? null : Module1.story_of_mandate(n);
			if (usy != null && !Module1.has_derived_requirement((UserStory*) usy.ptr))
			{
				this.menuItemDeriveReq = new ToolStripMenuItem(GCM.objBoxUSYDeriveReq_txt);
					this.drc_eh = new EventHandler(MenuItemDeriveReq_Click);
					this.menuItemDeriveReq.Click += this.drc_eh;
					this.menuItemDeriveReq.ToolTipText = GCM.objBoxUSYDeriveReq_ttt;
				this.contextMenu.Items.Add(this.menuItemDeriveReq);
			}

			this.menuItemReviewEvidence = new ToolStripMenuItem(GCM.objBoxMANReviewEvidence_txt);
				this.rec_eh = new EventHandler(MenuItemReviewEvidence_Click);
				this.menuItemReviewEvidence.Click += this.rec_eh;
				this.menuItemReviewEvidence.ToolTipText = GCM.objBoxMANReviewEvidence_ttt;
			this.contextMenu.Items.Add(this.menuItemReviewEvidence);

			// Called after the mandate entries, so the shared entries come below them.
			this.add_objbox_context_menu_items();

			this.dc_eh = new EventHandler(MenuItemChangeRemark_Click);
			this.DoubleClick += this.dc_eh;
			this.content_txt_box.DoubleClick += this.dc_eh;

			// Reuses the readiness level menu handler, so clicking the validity button opens the
			// same dialog.
			this.validityButton.Click += this.crl_eh;

			GC.KeepAlive(this);
		}
		catch
		{
			base.Dispose(true);
			throw;
		}
	}

	private void MenuItemChangeRemark_Click(object sender, EventArgs e)
	{
		ModelNode n = this.box_node();
		if (n == null)
		{
			return;
		}
		string t = BoxAsk.text(GCM.objBoxMANChangeRemark_txt, "Remark of the mandate:", n.remark, this.get_diaLoc());
		// The trimmed answer is compared with the current remark, so changes that only add spaces
		// are not recorded.
		if (t != null && t.Trim() != n.remark)
		{
			n.remark = t.Trim();
			Module1.record_box_change(n);
		}
		GC.KeepAlive(this);
	}

	private void MenuItemChangeReadinessLvl_Click(object sender, EventArgs e)
	{
		ModelNode n = this.box_node();
		if (n != null)
		{
			// Hands the node to the readiness level dialog together with the position where the
			// dialog should appear.
			BoxAsk.readiness_level(this.get_diaLoc(), GCM.objBoxMANChangeReadinessLvl_txt, "Readiness level the mandate asks for:", n);
		}
		GC.KeepAlive(this);
	}

	private unsafe void MenuItemDeriveReq_Click(object sender, EventArgs e)
	{
		ModelNode n = this.box_node();
		ModelNode usy = n == null ? null : Module1.story_of_mandate(n);
		ModelNode r = usy == null ? null : Module1.derive_requirement_from_story(usy);
		// Warns when the mandate has no user story or when no requirement could be derived from
		// it.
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

	private unsafe void MenuItemReviewEvidence_Click(object sender, EventArgs e)
	{
		if (this.man_ptr != null)
		{
			Point loc = this.get_diaLoc();
			// The evidence review runs as a modal dialog and is disposed when it closes.
			using (ShowEvidenceReview dia = new ShowEvidenceReview(loc, this.man_ptr))
			{
				dia.ShowDialog();
			}
		}
		GC.KeepAlive(this);
	}
}

internal static partial class GCM
{
	/// <summary>
	/// The menu texts and tooltips for the entries this box adds.
	/// </summary>
	public static string objBoxMANChangeRemark_txt = "Change Remark";
	public static string objBoxMANChangeRemark_ttt = "Change the remark of the mandate.";
	public static string objBoxMANChangeReadinessLvl_txt = "Change Readiness Level";
	public static string objBoxMANChangeReadinessLvl_ttt = "Change the readiness level (0 .. 9) the evidence must reach.";
	public static string objBoxMANReviewEvidence_txt = "Review Evidence";
	public static string objBoxMANReviewEvidence_ttt = "Compare the evidence's readiness levels with the mandate's.";
}
