/*
 * Box for a native Project that puts three project items in the context menu ahead of the shared
 * box items and reacts to double-clicks. The constructor keeps every click handler in a field, so
 * release_prj can pass each item with its handler to dispose_menu_item when the box is disposed
 * with disposing true.
 */
using System;

internal partial class objBoxPRJ : objBox
{
    public unsafe Project* prj_ptr;

    private System.Windows.Forms.ToolStripMenuItem menuItemChangeName;

    private EventHandler? cnc_eh;

    private System.Windows.Forms.ToolStripMenuItem menuItemChangeDescription;

    private EventHandler? cdc_eh;

    private System.Windows.Forms.ToolStripMenuItem menuItemAddUserStory;

    private EventHandler? auc_eh;

    public unsafe objBoxPRJ(Node* nd, System.Windows.Forms.Panel ppnl,
        int x_loc, int y_loc, int h_size, int v_size)
        : base(nd, ppnl, x_loc, y_loc, h_size, v_size)
    {
        bool constructed = false;
        try
        {
            // The node pointer from the base is reinterpreted as Project* with no check of its
            // kind.
            this.prj_ptr = (Project*)this.repr_node;
            this.menuItemChangeName =
                new System.Windows.Forms.ToolStripMenuItem(GCM.objBoxPRJChangeName_txt);
            this.cnc_eh = new EventHandler(this.MenuItemChangeName_Click);
            this.menuItemChangeName.Click += this.cnc_eh;
            this.menuItemChangeName.ToolTipText = GCM.objBoxPRJChangeName_ttt;
            this.contextMenu.Items.Add(this.menuItemChangeName);
            this.menuItemChangeDescription =
                new System.Windows.Forms.ToolStripMenuItem(GCM.objBoxPRJChangeDescription_txt);
            this.cdc_eh = new EventHandler(this.MenuItemChangeDescription_Click);
            this.menuItemChangeDescription.Click += this.cdc_eh;
            this.menuItemChangeDescription.ToolTipText = GCM.objBoxPRJChangeDescription_ttt;
            this.contextMenu.Items.Add(this.menuItemChangeDescription);
            this.menuItemAddUserStory =
                new System.Windows.Forms.ToolStripMenuItem(GCM.objBoxPRJAddUserStory_txt);
            this.auc_eh = new EventHandler(this.MenuItemAddUserStory_Click);
            this.menuItemAddUserStory.Click += this.auc_eh;
            this.menuItemAddUserStory.ToolTipText = GCM.objBoxPRJAddUserStory_ttt;
            this.contextMenu.Items.Add(this.menuItemAddUserStory);
            // Shared items are added after the project items, so the project items come first in
            // the menu.
            this.add_objbox_context_menu_items();
            // One handler serves both the box and its text box, so a double-click on either runs
            // objBoxPRJ_DoubleClick.
            this.dc_eh = new EventHandler(this.objBoxPRJ_DoubleClick);
            this.DoubleClick += this.dc_eh;
            this.content_txt_box.DoubleClick += this.dc_eh;
            GC.KeepAlive(this);
            constructed = true;
        }
        finally
        {
            // If any step above throws, base.Dispose(true) releases the base before the exception
            // leaves the constructor; release_prj does not run on this path.
            if (!constructed)
            {
                base.Dispose(true);
            }
        }
    }

    /// <summary>
    /// Clears the project pointer without freeing it and releases each menu item together with its
    /// handler.
    /// </summary>
    private unsafe void release_prj()
    {
        this.prj_ptr = default;
        Module1.dispose_menu_item(this.menuItemChangeName, this.cnc_eh);
        Module1.dispose_menu_item(this.menuItemChangeDescription, this.cdc_eh);
        Module1.dispose_menu_item(this.menuItemAddUserStory, this.auc_eh);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// The finally runs base.Dispose even if release_prj throws; the finalizer path skips the
    /// managed menu items.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            try
            {
                this.release_prj();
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
