/*
 * Builds a window that shows the objects a search matched as one horizontal row of boxes, with a
 * Close button under it. All sizes are derived from the font height: for example, fh 15 gives 180
 * by 90 boxes with 15-pixel gaps.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

// the boxes of the objects a Find matched, in one row that scrolls sideways; Escape or Close closes it
public unsafe partial class ShowSearchResults
{
	public ShowSearchResults(string search_text, List<ManagedNode> found, Point location)
		: base(GCM.search_results_caption + ": \"" + search_text + "\" (" + found.Count + ")")
	{
		Font = GCM.app_font;
		bolt_font = new Font(GCM.app_font, FontStyle.Bold);
		int fh = Font.Height;
		box_w = fh * 12;
		box_h = fh * 6;
		int gap = fh;
		int row_w = found.Count * (box_w + gap) + gap;
		// The panel is as wide as the row, capped at a fraction of the screen. For example, 4
		// results with fh 15 give row_w = 4 * 195 + 15 = 795.
		int pnl_w = Math.Min(row_w, Module1.screen_fraction_to_pixels(0.7, 1).X);
		// The scroll bar height is added so the horizontal scroll bar does not cover the boxes.
		int pnl_h = box_h + gap * 2 + SystemInformation.HorizontalScrollBarHeight;
		ClientSize = new Size(pnl_w + fh * 2, TitleBarHeight + fh / 2 + pnl_h + fh * 3);

		obj_boxes = new List<objBox>();
		nd_Panel = create_panel(this, fh, TitleBarHeight + fh / 2, pnl_w, pnl_h, row_w);
		closeButton = new AppButton(this, "Close", fh, nd_Panel.Bottom + fh / 2);
		closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
		closeButton.Click += (s, e) => Close();

		for (int i = 0; i < found.Count; i++)
		{
			int x = gap + i * (box_w + gap);
			int y = gap;
			objBox bx = Helpers.create_obj_box(found[i].nd, nd_Panel, box_w, box_h, x, y);
			if (bx != null)
			{
				// The box may already have been added to nd_Panel while it was being created, so
				// it is added only when its Parent is something else.
				if (bx.Parent != nd_Panel)
				{
					nd_Panel.Controls.Add(bx);
				}
				bx.set_font(Font);
				obj_boxes.Add(bx);
			}
		}

		// KeyPreview lets the form see key presses before the focused child control does.
		KeyPreview = true;
		okd_keh = new KeyEventHandler(OnFormKeyDown);
		KeyDown += okd_keh;
		Module1.place_form(this, location, fh);
		GC.KeepAlive(this);
	}
}
