/*
 * Box for a native Requirement with seven extra context-menu items whose handlers are stored
 * beside them; two of those handlers are shown here. Adding a design problem changes the model,
 * then repopulates the main tree view and panel. Show Why builds a tree from the requirement and
 * shows it in a modal dialog. Disposal with disposing true clears the pointer and releases every
 * item with its handler.
 */
using System;

internal partial class objBoxREQ : objBoxVerbCapParBase
{
    public unsafe Requirement* req_ptr;

    private System.Windows.Forms.ToolStripMenuItem menuItemAIpromptOnClipboard;

    private EventHandler aip_eh;

    private System.Windows.Forms.ToolStripMenuItem menuItemAIanswerFromClipboard;

    private EventHandler aia_eh;

    private System.Windows.Forms.ToolStripMenuItem menuItemShowWhy;

    private EventHandler swy_eh;

    private System.Windows.Forms.ToolStripMenuItem menuItemAddDesignProblem;

    private EventHandler adp_eh;

    private System.Windows.Forms.ToolStripMenuItem menuItemAddToDesignProblem;

    private EventHandler atd_eh;

    private System.Windows.Forms.ToolStripMenuItem menuItemAddArgument;

    private EventHandler aac_eh;

    private System.Windows.Forms.ToolStripMenuItem menuItemEditAllocateReq;

    private EventHandler ear_eh;

    /// <summary>
    /// Clears the requirement pointer without freeing it, then releases all seven items with their
    /// handlers.
    /// </summary>
    private unsafe void release_req()
    {
        this.req_ptr = default;
        Module1.dispose_menu_item(this.menuItemAIpromptOnClipboard, this.aip_eh);
        Module1.dispose_menu_item(this.menuItemAIanswerFromClipboard, this.aia_eh);
        Module1.dispose_menu_item(this.menuItemShowWhy, this.swy_eh);
        Module1.dispose_menu_item(this.menuItemAddDesignProblem, this.adp_eh);
        Module1.dispose_menu_item(this.menuItemAddToDesignProblem, this.atd_eh);
        Module1.dispose_menu_item(this.menuItemAddArgument, this.aac_eh);
        Module1.dispose_menu_item(this.menuItemEditAllocateReq, this.ear_eh);
        GC.KeepAlive(this);
    }

    private unsafe void MenuItemAddDesignProblem_Click(System.Object? sender, System.EventArgs e)
    {
        // All three must be set, because the requirement is needed for the model change and the
        // main form for the refresh; otherwise only an error box is shown.
        if (this.req_ptr != null && this.repr_node != null && GCM.mf != null)
        {
            Module1.add_design_problem(this.req_ptr);
            // The tree view and the panel are refilled after the change so that they reflect it.
            GCM.mf.populate_mainTreeView();
            GCM.mf.populate_mainPanel(true);
            GC.KeepAlive(this);
        }
        else
        {
            {
                using var appMessageBoxError = new AppMessageBoxError("No object in MenuItemAddDesignProblem_Click");
            }
            GC.KeepAlive(this);
        }
    }

    private unsafe void MenuItemShowWhy_Click(System.Object? sender, System.EventArgs e)
    {
        if (this.req_ptr != null && GCM.mf != null)
        {
            // The dialog is placed at get_diaLoc and is disposed by the using once it closes.
            TreeEl* why_tree = Module1.build_why_tree(this.req_ptr);
            System.Drawing.Point dia_loc = this.get_diaLoc();
            using (var show_why_tree = new ShowTreeElTree(why_tree, dia_loc, true))
            {
                show_why_tree.ShowDialog();
            }

            GC.KeepAlive(this);
        }
        else
        {
            {
                using var appMessageBoxError = new AppMessageBoxError("No object in MenuItemShowWhy_Click");
            }
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// The finalizer path only passes through to base; menu items are released only when disposing
    /// is true.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            try
            {
                this.release_req();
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
