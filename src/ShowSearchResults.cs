/*
 * Shows search results as boxes on nd_Panel, with the boxes tracked in obj_boxes. update_ssr_form
 * rebuilds that list: each live box is replaced by a new one at the same position, and every old
 * box is disposed. Pressing Escape goes through the close button's own click. On dispose, the form
 * clears the main form's search_res_form reference, detaches the key handler, releases the font
 * and clears the panel and list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data.SqlClient;

public unsafe partial class ShowSearchResults : AppFormResizable
{
    private KeyEventHandler         okd_keh;

    private Font                  bolt_font;
    AppButton                     closeButton;

    private List<objBox>          obj_boxes;
    private Panel                 nd_Panel;

    private int                   box_w;
    private int                   box_h;

    /// <summary>
    /// Clearing GCM.mf.search_res_form means the main form no longer holds a reference to this
    /// disposed window.
    /// </summary>
    private void dispose_managed()
    {
        if (GCM.mf != null)
        {
            GCM.mf.search_res_form = null;
        }

        if (this.okd_keh != null)
        {
            this.KeyDown -= okd_keh;
            this.okd_keh = null;
        }

        if (bolt_font != null)
            bolt_font.Dispose();
        bolt_font = null;

        if (nd_Panel != null)
        {
            nd_Panel.Visible = false;
            Module1.clear_panel(nd_Panel);
        }

        if (obj_boxes != null)
        {
            obj_boxes.Clear();
        }

        GC.KeepAlive(this);
        return;
    }

    public void update_ssr_form()
    {
        // Returns early when there is no panel or no boxes, since there is then nothing to
        // rebuild.
        if (nd_Panel == null || obj_boxes.Count == 0)
        {
            GC.KeepAlive(this);
            return;
        }

        // Works from a copy, because obj_boxes is cleared and refilled inside the loop.
        var old_boxes = new List<objBox>(obj_boxes);

        obj_boxes.Clear();
        nd_Panel.Controls.Clear();

        foreach (objBox bx in old_boxes)
        {
            if (bx.is_alive())
            {
                objBox new_bx = Helpers.create_obj_box(bx.repr_node, nd_Panel, box_w, box_h, bx.x_loc, bx.y_loc);
                new_bx.set_font(Font);
                obj_boxes.Add(new_bx);
            }
            // Every old box is disposed, whether it was alive or not. Only the live ones get a
            // replacement.
            Helpers.dispose_obj_box(bx);
        }

        GC.KeepAlive(this);
        return;
    }

    /// <summary>
    /// Creates a colored panel anchored to the top, left and right. Horizontal scrolling is turned
    /// on only when the content width exceeds the panel width, and vertical scrolling stays off.
    /// For example, a width of 500, a scroll width of 900, a height of 120 and a Font.Height of 15
    /// give an AutoScrollMinSize of 900 by 100.
    /// </summary>
    private Panel create_panel(Control pnl_in, int x_loc, int y_loc,
                               int width_in, int height_in, int scroll_width_in)
    {
        AppPanel ap = new AppPanel(pnl_in, x_loc, y_loc, width_in, height_in, GCM.panel_color);
        ap.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
        if (scroll_width_in > width_in)
        {
            ap.AutoScroll = true;
            ap.HorizontalScroll.Enabled = true;
            ap.HorizontalScroll.Visible = true;
            ap.VerticalScroll.Enabled = false;
            Size d_min_sz = new Size(scroll_width_in, height_in - Font.Height - 5);
            ap.AutoScrollMinSize = d_min_sz;
        }

        GC.KeepAlive(this);
        return ap;
    }

    /// <summary>
    /// Escape goes through closeButton.PerformClick, so it runs whatever the close button does.
    /// Handled stops the key from being processed further.
    /// </summary>
    private void OnFormKeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Escape)
        {
            closeButton.PerformClick();
            e.Handled = true;
        }

        GC.KeepAlive(this);
        return;
    }

    /// <summary>
    /// The base form is disposed in finally, so it is disposed even if dispose_managed throws.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            try
            {
                dispose_managed();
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
        return;
    }
}
