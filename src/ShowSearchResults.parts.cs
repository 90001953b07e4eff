using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

// the boxes of the objects a Find matched, in rows; Escape or Close closes it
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
		int per_row = Math.Max(1, Math.Min(4, found.Count));
		int rows = (found.Count + per_row - 1) / per_row;
		int pnl_w = per_row * (box_w + gap) + gap;
		int pnl_h = Math.Min(3, rows) * (box_h + gap) + gap;

		obj_boxes = new List<objBox>();
		nd_Panel = new Panel();
		nd_Panel.Location = new Point(fh, TitleBarHeight + fh / 2);
		nd_Panel.Size = new Size(pnl_w + SystemInformation.VerticalScrollBarWidth, pnl_h);
		nd_Panel.AutoScroll = true;
		nd_Panel.BackColor = GCM.panel_color;
		nd_Panel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
		Controls.Add(nd_Panel);

		closeButton = new AppButton(this, "Close", fh, nd_Panel.Bottom + fh / 2);
		closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
		closeButton.Click += (s, e) => Close();
		Size = new Size(nd_Panel.Right + fh, closeButton.Bottom + fh / 2);

		for (int i = 0; i < found.Count; i++)
		{
			int x = gap + (i % per_row) * (box_w + gap);
			int y = gap + (i / per_row) * (box_h + gap);
			objBox bx = Helpers.create_obj_box(found[i].nd, nd_Panel, box_w, box_h, x, y);
			if (bx != null)
			{
				if (bx.Parent != nd_Panel)
				{
					nd_Panel.Controls.Add(bx);
				}
				bx.set_font(Font);
				obj_boxes.Add(bx);
			}
		}

		KeyPreview = true;
		okd_keh = new KeyEventHandler(OnFormKeyDown);
		KeyDown += okd_keh;
		Module1.kco(this, location, fh);
		GC.KeepAlive(this);
	}
}
