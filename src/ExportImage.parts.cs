using System;
using System.Drawing;
using System.Windows.Forms;

// The state ExportImage changes while it captures the object panel, and how it gives it back
internal unsafe partial class ExportImage
{
	private const int max_export_zoom = 400;

	private void set_defaults()
	{
		jpegQuality = 85;
		pngCompression = 5;
		do_scale = false;
		make_pdf = false;
		use_custom_paper = false;
		customPaperWidth = 827;
		customPaperHeight = 1169;
		cropRectPanel = Rectangle.Empty;
		fullFilePath = "";
		ext = "";
		old_zoom = (ushort)(rp_ptr == null ? 100 : Module1.get_zoom(rp_ptr));
		GC.KeepAlive(this);
	}

	// the boxes' tooltips would pop up over the captured area: switched off while ExportImage lives
	private void hide_stts_tooltips()
	{
		if (GCM.mf == null)
		{
			return;
		}
		MELDANO.TabPageButtonsPanel tpb = GCM.mf.topToolStripTabPageButtons;
		if (tpb != null)
		{
			prj_on = tpb.projectButtonOn;
			prb_on = tpb.problemsButtonOn;
			opt_on = tpb.optionsButtonOn;
			val_on = tpb.validationButtonOn;
			req_on = tpb.requirementsTreeButtonOn;
			vdg_on = tpb.vButtonOn;
		}
		set_box_tooltips_active(false);
		GC.KeepAlive(this);
	}

	private void restore_stts_tooltips()
	{
		set_box_tooltips_active(true);
		GC.KeepAlive(this);
	}

	private void set_box_tooltips_active(bool active)
	{
		Panel sp = GCM.mf == null ? null : GCM.mf.mainScrollPanel;
		if (sp == null || sp.IsDisposed)
		{
			return;
		}
		foreach (Control c in sp.Controls)
		{
			objBox bx = c as objBox;
			if (bx != null && bx.tooltip != null)
			{
				if (!active)
				{
					bx.tooltip.Hide(bx);
				}
				bx.tooltip.Active = active;
			}
		}
	}

	// the object panel's layout before the capture: msp (the panel of the boxes) in mainPanel (the scrolling viewport)
	private void backup_main_scroll_panel_state()
	{
		if (msp == null || GCM.mf == null)
		{
			return;
		}
		Panel vp = GCM.mf.mainPanel;
		oldDock = msp.Dock;
		oldAnchor = msp.Anchor;
		oldSize = msp.Size;
		oldLocation = msp.Location;
		oldScroll = new Point(-vp.AutoScrollPosition.X, -vp.AutoScrollPosition.Y);
		oldAutoScroll = vp.AutoScroll;
		oldASSize = vp.AutoScrollMinSize;
		oldClientSize = vp.ClientSize;
		old_zoom = (ushort)Module1.get_zoom(rp_ptr);
		GC.KeepAlive(this);
	}

	// the whole panel at its full size, at the top left of the viewport, which no longer scrolls on its own:
	// get_panel_area_bmp moves it tile by tile. High quality: rebuilt at twice the zoom first.
	private void prepare_main_scroll_panel()
	{
		if (msp == null || GCM.mf == null)
		{
			return;
		}
		MELDANO.MainForm mf = GCM.mf;
		Panel vp = mf.mainPanel;
		ModelProject prj = Module1.get_project(rp_ptr);
		if (do_scale && prj != null && prj.settings != null)
		{
			prj.settings->zoom_lvl = Math.Min(max_export_zoom, old_zoom * 2);
			mf.populate_mainPanel(false);
		}
		int w = msp.Width;
		int h = msp.Height;
		foreach (Control c in msp.Controls)
		{
			if (c.Visible)
			{
				w = Math.Max(w, c.Right);
				h = Math.Max(h, c.Bottom);
			}
		}
		vp.AutoScrollPosition = Point.Empty;
		vp.AutoScroll = false;
		msp.Dock = DockStyle.None;
		msp.Anchor = AnchorStyles.Top | AnchorStyles.Left;
		msp.Location = Point.Empty;
		msp.Size = new Size(w, h);
		msp.PerformLayout();
		vp.Refresh();
		Application.DoEvents();
		GC.KeepAlive(this);
	}

	private void restore_main_scroll_panel_state()
	{
		if (msp == null || GCM.mf == null || msp.IsDisposed)
		{
			return;
		}
		MELDANO.MainForm mf = GCM.mf;
		Panel vp = mf.mainPanel;
		ModelProject prj = Module1.get_project(rp_ptr);
		bool rebuild = prj != null && prj.settings != null && prj.settings->zoom_lvl != old_zoom;
		msp.Dock = oldDock;
		msp.Anchor = oldAnchor;
		msp.Size = oldSize;
		msp.Location = oldLocation;
		vp.AutoScroll = oldAutoScroll;
		vp.AutoScrollMinSize = oldASSize;
		if (rebuild)
		{
			prj.settings->zoom_lvl = old_zoom;
			mf.populate_mainPanel(false);
			set_box_tooltips_active(false);
		}
		vp.AutoScrollPosition = oldScroll;
		vp.PerformLayout();
		vp.Refresh();
		do_scale = false;
		GC.KeepAlive(this);
	}
}
