/*
 * Shows a tree of nodes as boxes joined by lines. Module1.layout_subtree gives each element its x
 * and y position, and add_box walks the tree depth-first to create one box per element. add_box
 * also records each parent-child pair in lines, which main_panel_Paint draws. With show_why the
 * rows are flipped, so the root is at the bottom and the deepest elements are at the top. Dispose
 * unhooks the paint handler, clears the panel and releases the native tree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

// a tree of nodes (Module1.build_why_tree: the why-tree of a requirement) as boxes and lines;
// with show_why the root stands at the bottom and the reasons above it
public unsafe class ShowTreeElTree : AppFormResizable
{
	private TreeEl* tree;
	private Panel main_panel;
	/// <summary>
	/// One entry per parent-child edge, with the parent box as Key and the child box as Value.
	/// </summary>
	private List<KeyValuePair<objBox, objBox>> lines = new List<KeyValuePair<objBox, objBox>>();
	private List<objBox> boxes = new List<objBox>();
	private PaintEventHandler pnt_peh;
	private bool show_why;
	private int box_dist, box_w, box_h, max_depth;

	public ShowTreeElTree(TreeEl* te, Point location, bool show_why) : base("Show Why")
	{
		try
		{
			tree = te;
			this.show_why = show_why;
			TreeElData root = Module1.get_tree_el(te);
			if (root != null)
			{
				tb_lbl.Text = (show_why ? "Why " : "Tree of ") + Module1.get_node_title(root.node);
			}
			box_w = GCM.w_box;
			box_h = GCM.h_box;
			box_dist = Math.Max(10, GCM.h_box / 2);
			int margin = box_dist;

			main_panel = new Panel();
			main_panel.AutoScroll = true;
			main_panel.BackColor = GCM.panel_color;
			main_panel.Location = new Point(0, TitleBarHeight);
			main_panel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			Controls.Add(main_panel);
			pnt_peh = new PaintEventHandler(main_panel_Paint);
			main_panel.Paint += pnt_peh;

			int width = 0, height = 0;
			if (root != null)
			{
				// The width is what layout_subtree returns, less one box_dist.
				width = Module1.layout_subtree(te, box_dist, box_w, box_h, 0, 0) - box_dist;
				max_depth = deepest(root);
				// For example, max_depth 2, box_h 40 and box_dist 20 give 3 * 60 - 20 = 160.
				// max_depth has to be set before add_box runs, because the show_why placement uses
				// it.
				height = (max_depth + 1) * (box_h + box_dist) - box_dist;
				add_box(root, null, margin);
			}
			Size scr = Screen.PrimaryScreen.WorkingArea.Size;
			// The content size plus both margins and 20 pixels is capped at 90% of the screen
			// width and 80% of the screen height less the title bar. It is then raised to at least
			// two boxes each way.
			int cw = Math.Min(width + 2 * margin + 20, scr.Width * 9 / 10);
			int ch = Math.Min(height + 2 * margin + 20, scr.Height * 8 / 10 - TitleBarHeight);
			ClientSize = new Size(Math.Max(cw, box_w * 2), TitleBarHeight + Math.Max(ch, box_h * 2));
			main_panel.Size = new Size(ClientSize.Width, ClientSize.Height - TitleBarHeight);
			Module1.place_form(this, location, GCM.app_font.Height);
			GC.KeepAlive(this);
		}
		catch
		{
			base.Dispose(true);
			throw;
		}
	}

	/// <summary>
	/// Returns the greatest depth in the subtree of d; an element with no children returns its own
	/// depth.
	/// </summary>
	private static int deepest(TreeElData d)
	{
		int m = d.depth;
		foreach (TreeElData c in d.children)
		{
			m = Math.Max(m, deepest(c));
		}
		return m;
	}

	private objBox add_box(TreeElData d, objBox parent_box, int margin)
	{
		// With show_why, depth is counted from the top. With max_depth 2 and a row step of 60, the
		// root (depth 0) goes to y 120 and depth-2 elements go to y 0. Otherwise the y from the
		// layout is used, and x always comes from the layout.
		int y = show_why ? (max_depth - d.depth) * (box_h + box_dist) : d.y;
		objBox bx = Helpers.create_obj_box(d.node.node, main_panel, box_w, box_h, d.x + margin, y + margin);
		bx.set_font(GCM.app_font);
		main_panel.Controls.Add(bx);
		boxes.Add(bx);
		if (parent_box != null)
		{
			lines.Add(new KeyValuePair<objBox, objBox>(parent_box, bx));
		}
		foreach (TreeElData c in d.children)
		{
			add_box(c, bx, margin);
		}
		return bx;
	}

	// the line from each element to each of its children
	private void main_panel_Paint(object sender, PaintEventArgs e)
	{
		using (Pen pen = new Pen(GCM.box_connect_color, 2))
		{
			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			e.Graphics.TranslateTransform(main_panel.AutoScrollPosition.X, main_panel.AutoScrollPosition.Y);
			foreach (KeyValuePair<objBox, objBox> l in lines)
			{
				// With show_why the parent sits below its children, so the line runs from the
				// parent's upper point to the child's lower point instead of from lower to upper.
				e.Graphics.DrawLine(pen, show_why ? l.Key.get_upr_pt() : l.Key.get_lwr_pt(), show_why ? l.Value.get_lwr_pt() : l.Value.get_upr_pt());
			}
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			try
			{
				// The paint handler is unhooked before the lists are cleared, so the panel is not
				// repainted using cleared data.
				if (main_panel != null && pnt_peh != null)
				{
					main_panel.Paint -= pnt_peh;
					pnt_peh = null;
				}
				lines.Clear();
				boxes.Clear();
				if (main_panel != null)
				{
					main_panel.Visible = false;
					Module1.clear_panel(main_panel);
				}
				// Releases the native tree this window holds and clears the pointer, so the tree
				// is released only once.
				Module1.release_tree_el(tree);
				tree = null;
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
