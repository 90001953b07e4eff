/*
 * Box for a native Mandate that owns four context-menu items and their stored click handlers, all
 * released when the box is disposed.
 */
using System;

internal partial class objBoxMAN : objBox
{
    public unsafe Mandate* man_ptr;

    private System.Windows.Forms.ToolStripMenuItem menuItemChangeRemark;

    private EventHandler crc_eh;

    private System.Windows.Forms.ToolStripMenuItem menuItemChangeReadinessLvl;

    private EventHandler crl_eh;

    private System.Windows.Forms.ToolStripMenuItem menuItemDeriveReq;

    private EventHandler drc_eh;

    private System.Windows.Forms.ToolStripMenuItem menuItemReviewEvidence;

    private EventHandler rec_eh;

    /// <summary>
    /// Clears the mandate pointer without freeing it, then passes each menu item, with the handler
    /// attached to it, to dispose_menu_item.
    /// </summary>
    private unsafe void release_man()
    {
        this.man_ptr = default;
        Module1.dispose_menu_item(this.menuItemChangeRemark, this.crc_eh);
        Module1.dispose_menu_item(this.menuItemChangeReadinessLvl, this.crl_eh);
        Module1.dispose_menu_item(this.menuItemDeriveReq, this.drc_eh);
        Module1.dispose_menu_item(this.menuItemReviewEvidence, this.rec_eh);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Menu items are released only when disposing is true; the finally makes base.Dispose run even
    /// if release_man throws.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            try
            {
                this.release_man();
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
