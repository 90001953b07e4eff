/*
 * Builds the "Related Objects" window for one node: the node's box in the middle, a centred row of
 * its parent boxes above it and a row of its child boxes below it, with lines drawn between them.
 * The constructor sizes the panel from the larger of the parent and child counts, then adds the
 * boxes. add_parents and add_children both go through add_row, and main_panel_Paint reads pc_Boxes
 * and center_Box to draw the lines.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

// the node's box in the centre, its parents' boxes above, its children's boxes below, lines between
public unsafe partial class ShowRelatedObjects
{
	private PaintEventHandler pnt_peh;

	public ShowRelatedObjects(Node* nd, Point location) : base("Related Objects")
	{
		try
		{
			repr_node = nd;
			pc_Boxes = new List<objBox>();
			ModelNode n = Module1.get_node(nd);
			if (n != null)
			{
				tb_lbl.Text = "Related Objects of " + Module1.get_node_title(n);
			}
			Font = GCM.app_font;
			box_w = GCM.w_box;
			box_h = GCM.h_box;
			// Half a box height, but never under 10 pixels: for example, h_box 40 gives 20 and
			// h_box 16 gives 10.
			box_dist = Math.Max(10, GCM.h_box / 2);
			n_parents = n == null ? 0 : n.parents.Count;
			n_children = n == null ? 0 : n.children.Count;
			int per_row = Math.Max(1, Math.Max(n_parents, n_children));
			// The width fits the longer row, with room for at least three boxes. For example, 2
			// parents, 5 children, box_w 100 and box_dist 20 give 5 * 120 + 20 = 620, and a node
			// with no relatives gives 3 * 120 + 20 = 380.
			pnl_width = Math.Max(3, per_row) * (box_w + box_dist) + box_dist;
			// Three box rows plus eight box_dist of spacing: box_h 40 and box_dist 20 give 120 +
			// 160 = 280.
			int pnl_height = 3 * box_h + 4 * box_dist * 2;

			main_panel = new Panel();
			main_panel.AutoScroll = true;
			main_panel.BackColor = GCM.panel_color;
			main_panel.Location = new Point(0, TitleBarHeight);
			main_panel.Size = new Size(pnl_width, pnl_height);
			main_panel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			Controls.Add(main_panel);
			pnt_peh = new PaintEventHandler(main_panel_Paint);
			main_panel.Paint += pnt_peh;

			Size scr = Screen.PrimaryScreen.WorkingArea.Size;
			// The window is capped at 90% of the primary screen's working width, and the panel is
			// then narrowed to match. Boxes placed past that width make the AutoScroll panel
			// scroll.
			ClientSize = new Size(Math.Min(pnl_width, scr.Width * 9 / 10), TitleBarHeight + pnl_height);
			main_panel.Size = new Size(ClientSize.Width, pnl_height);

			// The order matters: the parent and child rows are placed from center_Box's Top and
			// Bottom, and they are skipped while center_Box is null.
			if (n != null)
			{
				add_ctr_box();
				add_parents();
				add_children();
			}

			if (GCM.mf != null)
			{
				GCM.mf.rel_obj_forms.Add(this);
			}
			Module1.place_form(this, location, GCM.app_font.Height);
			GC.KeepAlive(this);
		}
		catch
		{
			base.Dispose(true);
			throw;
		}
	}

	// one row of boxes of `nodes` at height y, centred
	private void add_row(List<ModelNode> nodes, int y)
	{
		int row_w = nodes.Count * (box_w + box_dist) - box_dist;
		// Centres the row, but never starts it closer than box_dist to the left edge. For example,
		// pnl_width 620 with 2 boxes (w 100, dist 20) gives row_w 220 and x 200, while 5 boxes
		// give row_w 580 and x 20.
		int x = Math.Max(box_dist, (pnl_width - row_w) / 2);
		foreach (ModelNode p in nodes)
		{
			objBox bx = Helpers.create_obj_box(p.node, main_panel, box_w, box_h, x, y);
			bx.set_font(Font);
			main_panel.Controls.Add(bx);
			pc_Boxes.Add(bx);
			x += box_w + box_dist;
		}
	}

	private void add_parents()
	{
		ModelNode n = Module1.get_node(repr_node);
		if (n != null && center_Box != null)
		{
			n_parents = n.parents.Count;
			// The bottom of the parent row sits 2 * box_dist above the top of the centre box.
			add_row(n.parents, center_Box.Top - box_dist * 2 - box_h);
		}
		GC.KeepAlive(this);
	}

	private void add_children()
	{
		ModelNode n = Module1.get_node(repr_node);
		if (n != null && center_Box != null)
		{
			n_children = n.children.Count;
			add_row(n.children, center_Box.Bottom + box_dist * 2);
		}
		GC.KeepAlive(this);
	}

	// a line from the centre box to each parent and child box
	private void main_panel_Paint(object sender, PaintEventArgs e)
	{
		if (center_Box == null || center_Box.IsDisposed)
		{
			return;
		}
		using (Pen pen = new Pen(GCM.box_connect_color, 2))
		{
			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			// Shifts the drawing by AutoScrollPosition, which is zero or negative, so the lines
			// move with the scrolled content.
			e.Graphics.TranslateTransform(main_panel.AutoScrollPosition.X, main_panel.AutoScrollPosition.Y);
			foreach (objBox bx in pc_Boxes)
			{
				if (bx.IsDisposed)
				{
					continue;
				}
				// Boxes above the centre box are parents, joined from their bottom edge; all other
				// boxes are joined from the centre box's bottom edge.
				if (bx.y_loc < center_Box.y_loc)
				{
					e.Graphics.DrawLine(pen, bx.get_lwr_pt(), center_Box.get_upr_pt());
				}
				else
				{
					e.Graphics.DrawLine(pen, center_Box.get_lwr_pt(), bx.get_upr_pt());
				}
			}
		}
	}
}
