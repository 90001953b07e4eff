/*
 * Box for a native UserStory whose context menu depends on the story's mandate state when the box
 * is built. An edit-description item and a separator come first. A story with no mandate then gets
 * only an add-mandate item, while a story with a mandate gets add-requirement and add-goal items,
 * plus a derive item when no requirement has been derived yet. Items not created leave their field
 * and handler null, and release_usy hands every pair to dispose_menu_item on disposal.
 */
using System;

internal partial class objBoxUSY : objBoxVerbCapBase
{
    public unsafe UserStory* usy_ptr;

    private System.Windows.Forms.ToolStripMenuItem menuItemEditDescription;

    private EventHandler? edc_eh;

    private System.Windows.Forms.ToolStripMenuItem menuItemAddMandate;

    private EventHandler? amc_eh;

    private System.Windows.Forms.ToolStripMenuItem menuItemDeriveReq;

    private EventHandler? drc_eh;

    private System.Windows.Forms.ToolStripMenuItem menuItemAddReq;

    private EventHandler? arc_eh;

    private System.Windows.Forms.ToolStripMenuItem menuItemAddGoal;

    private EventHandler? agc_eh;

    public unsafe objBoxUSY(Node* nd, System.Windows.Forms.Panel ppnl,
        int x_loc, int y_loc, int h_size, int v_size)
        : base(nd, ppnl, x_loc, y_loc, h_size, v_size)
    {
        bool constructed = false;
        try
        {
            // The node pointer from the base is reinterpreted as UserStory* with no check of its
            // kind.
            this.usy_ptr = (UserStory*)this.repr_node;
            this.menuItemEditDescription =
                new System.Windows.Forms.ToolStripMenuItem(GCM.objBoxUSYEditDescription_txt);
            this.edc_eh = new EventHandler(this.MenuItemEditDescription_Click);
            this.menuItemEditDescription.Click += this.edc_eh;
            this.menuItemEditDescription.ToolTipText = GCM.objBoxUSYEditDescription_ttt;
            this.contextMenu.Items.Add(this.menuItemEditDescription);
            // A plain separator with no handler, so nothing needs releasing for it.
            this.contextMenu.Items.Add("-");
            // Example: a story without a mandate gets Edit Description, the separator, Add Mandate
            // and then the shared items.
            if (Module1.get_mandate(this.usy_ptr) == null)
            {
                this.menuItemAddMandate =
                    new System.Windows.Forms.ToolStripMenuItem(GCM.objBoxUSYAddMandate_txt);
                this.amc_eh = new EventHandler(this.MenuItemAddMandate_Click);
                this.menuItemAddMandate.Click += this.amc_eh;
                this.menuItemAddMandate.ToolTipText = GCM.objBoxUSYAddMandate_ttt;
                this.contextMenu.Items.Add(this.menuItemAddMandate);
            }
            else
            {
                // A null field and a null handler mark the item as absent for release_usy.
                this.menuItemAddMandate = null;
                this.amc_eh = null;
            }

            // Derive is offered only when there is a mandate and no derived requirement yet; a
            // story with a mandate and a derived requirement skips it but still gets the add items
            // below.
            if (!Module1.has_derived_requirement(this.usy_ptr) && Module1.get_mandate(this.usy_ptr) != null)
            {
                this.menuItemDeriveReq =
                    new System.Windows.Forms.ToolStripMenuItem(GCM.objBoxUSYDeriveReq_txt);
                this.drc_eh = new EventHandler(this.MenuItemDeriveReq_Click);
                this.menuItemDeriveReq.Click += this.drc_eh;
                this.menuItemDeriveReq.ToolTipText = GCM.objBoxUSYDeriveReq_ttt;
                this.contextMenu.Items.Add(this.menuItemDeriveReq);
            }
            else
            {
                this.menuItemDeriveReq = null;
                this.drc_eh = null;
            }

            // get_mandate is asked again here, and the add-requirement and add-goal items appear
            // together or not at all.
            if (Module1.get_mandate(this.usy_ptr) != null)
            {
                this.menuItemAddReq =
                    new System.Windows.Forms.ToolStripMenuItem(GCM.objBoxUSYDefineReq_txt);
                this.arc_eh = new EventHandler(this.MenuItemAddReq_Click);
                this.menuItemAddReq.Click += this.arc_eh;
                this.menuItemAddReq.ToolTipText = GCM.objBoxAddReqBaseAddReq_ttt;
                this.contextMenu.Items.Add(this.menuItemAddReq);
                this.menuItemAddGoal =
                    new System.Windows.Forms.ToolStripMenuItem(GCM.objBoxUSYDefineGoal_txt);
                this.agc_eh = new EventHandler(this.MenuItemAddGoal_Click);
                this.menuItemAddGoal.Click += this.agc_eh;
                this.menuItemAddGoal.ToolTipText = GCM.objBoxAddReqBaseAddGoal_ttt;
                this.contextMenu.Items.Add(this.menuItemAddGoal);
            }
            else
            {
                this.menuItemAddReq = null;
                this.arc_eh = null;
                this.menuItemAddGoal = null;
                this.agc_eh = null;
            }

            // Shared box items go after the story items.
            this.add_objbox_context_menu_items();
            this.dc_eh = new EventHandler(this.objBoxUSY_DoubleClick);
            this.DoubleClick += this.dc_eh;
            this.content_txt_box.DoubleClick += this.dc_eh;
            GC.KeepAlive(this);
            constructed = true;
        }
        finally
        {
            // On a throw, base.Dispose(true) releases the base; release_usy is not called on this
            // path.
            if (!constructed)
            {
                base.Dispose(true);
            }
        }
    }

    /// <summary>
    /// Clears the story pointer without freeing it; the fields of items that were never created are
    /// passed as null.
    /// </summary>
    private unsafe void release_usy()
    {
        this.usy_ptr = default;
        Module1.dispose_menu_item(this.menuItemEditDescription, this.edc_eh);
        Module1.dispose_menu_item(this.menuItemAddMandate, this.amc_eh);
        Module1.dispose_menu_item(this.menuItemDeriveReq, this.drc_eh);
        Module1.dispose_menu_item(this.menuItemAddReq, this.arc_eh);
        Module1.dispose_menu_item(this.menuItemAddGoal, this.agc_eh);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// The finally makes base.Dispose run even if release_usy throws; disposing false skips the
    /// menu items.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            try
            {
                this.release_usy();
            }
            finally
            {
                base.Dispose(true);
            }
        }
        else
        {
            base.Dispose(false);
        }
    }
}
