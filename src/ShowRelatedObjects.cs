/*
 * Shows a node as a center box on a panel, with related boxes kept in pc_Boxes. update_form
 * rebuilds the display in one of two ways. If the center box is still alive, it clears everything
 * and adds the center, parents and children again. Otherwise it disposes the center box and
 * replaces each surviving box with a new one at the same position, disposing the ones that are
 * dead. On dispose, the form removes itself from GCM.mf.rel_obj_forms and clears its panel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data.SqlClient;

public unsafe partial class ShowRelatedObjects : AppFormResizable
{
    private Node*           repr_node;

    private Panel           main_panel;
    private objBox          center_Box;
    private List<objBox>    pc_Boxes;

    private int             box_dist;
    private int             box_w;
    private int             box_h;
    private int             pnl_width;

    private int             n_children;
    private int             n_parents;

    /// <summary>
    /// Removing the form from the main form's list ensures it is no longer among the forms in
    /// rel_obj_forms once disposed. The panel is hidden before it is cleared.
    /// </summary>
    private void dispose_managed()
    {
        if (GCM.mf != null)
        {
            GCM.mf.rel_obj_forms.Remove(this);
        }

        if (main_panel != null)
        {
            main_panel.Visible = false;
            Module1.clear_panel(main_panel);
        }

        GC.KeepAlive(this);
        return;
    }

    public void update_form()
    {
        if (center_Box != null && center_Box.is_alive())
        {
            center_Box = null;
            pc_Boxes.Clear();
            Module1.clear_panel(main_panel);
            add_ctr_box();
            add_parents();
            add_children();
        }
        else
        {
            if (center_Box != null)
                center_Box.Dispose();
            center_Box = null;

            // Iterates over a copy, because pc_Boxes is emptied and then refilled with the
            // replacement boxes inside the loop.
            List<objBox> old_pc_Boxes = new List<objBox>(pc_Boxes);
            pc_Boxes.Clear();

            foreach (objBox bx in old_pc_Boxes)
            {
                if (!bx.is_alive())
                {
                    Helpers.dispose_obj_box(bx);
                    continue;
                }

                // The replacement box keeps the old box's node and position, and takes the shared
                // box size.
                objBox new_bx = Helpers.create_obj_box(bx.repr_node, main_panel, box_w, box_h,
                                        bx.x_loc, bx.y_loc);
                new_bx.set_font(GCM.app_font);
                pc_Boxes.Add(new_bx);
                Helpers.dispose_obj_box(bx);
            }
        }
        main_panel.Invalidate();
        GC.KeepAlive(this);
        return;
    }

    private
    void add_ctr_box()
    {
        // Centers the box on the panel. For example, a panel height of 400, pnl_width of 600 and a
        // 200 by 60 box give a location of (200, 170).
        int y_loc1 = (main_panel.Height - this.box_h) / 2;
        Point ctr_loc = new Point((this.pnl_width - this.box_w) / 2, y_loc1);

        center_Box = Helpers.create_obj_box(repr_node, main_panel, this.box_w, this.box_h, ctr_loc.X, ctr_loc.Y);
        center_Box.set_font(Font);
        main_panel.Controls.Add(center_Box);
        GC.KeepAlive(this);
        return;
    }

    /// <summary>
    /// The finally block guarantees that the base form is disposed even if dispose_managed throws.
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
