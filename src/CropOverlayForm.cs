/*
 * Lets the user pick a screen rectangle on a borderless, topmost form that covers the whole
 * virtual screen. The constructor takes a snapshot of the screen, and painting draws that snapshot
 * dimmed, then redraws the selected part undimmed inside a blue frame. A left mouse-down starts a
 * drag, mouse moves update selection, and the left button-up sets done, returns OK and closes.
 * Escape or the right button clears selection and returns Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

// The screen-grab overlay. It covers the whole screen with a dimmed picture of it (so it needs no
// window translucency, which X11 without a compositor lacks); the user drags a rectangle with the left
// mouse button. `selection` is in screen coordinates, `done` is true once the button is released;
// Escape (or the right button) cancels.
internal class CropOverlayForm : Form
{
	public bool done;
	public Rectangle selection;

	private Bitmap screen_bmp;
	private Point start;
	private bool dragging;

	public CropOverlayForm()
	{
		Rectangle vs = SystemInformation.VirtualScreen;
		FormBorderStyle = FormBorderStyle.None;
		StartPosition = FormStartPosition.Manual;
		ShowInTaskbar = false;
		TopMost = true;
		KeyPreview = true;
		DoubleBuffered = true;
		Cursor = Cursors.Cross;
		BackColor = Color.Black;
		Bounds = vs;
		try
		{
			// If the grab throws, screen_bmp is left null and the overlay shows only the black
			// BackColor under the dim layer.
			screen_bmp = new Bitmap(vs.Width, vs.Height);
			using (Graphics g = Graphics.FromImage(screen_bmp))
			{
				g.CopyFromScreen(vs.Location, Point.Empty, vs.Size);
			}
		}
		catch (Exception)
		{
			screen_bmp?.Dispose();
			screen_bmp = null;
		}
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		Graphics g = e.Graphics;
		if (screen_bmp != null)
		{
			g.DrawImageUnscaled(screen_bmp, 0, 0);
		}
		// An alpha of 110 out of 255 darkens the whole snapshot; the selected part is then copied
		// again from the undimmed bitmap.
		using (SolidBrush dim = new SolidBrush(Color.FromArgb(110, 0, 0, 0)))
		{
			g.FillRectangle(dim, ClientRectangle);
		}
		if (selection.Width > 0 && selection.Height > 0)
		{
			// selection is kept in screen coordinates, so it is mapped back to the client area.
			// The source and destination rectangles can be the same because the form's bounds
			// equal the virtual screen, so bitmap pixel (0,0) sits at the client origin.
			Rectangle r = RectangleToClient(selection);
			if (screen_bmp != null)
			{
				g.DrawImage(screen_bmp, r, r, GraphicsUnit.Pixel);
			}
			using (Pen p = new Pen(Color.FromArgb(0, 120, 215), 2))
			{
				g.DrawRectangle(p, r);
			}
		}
		GC.KeepAlive(this);
	}

	protected override void OnPaintBackground(PaintEventArgs e)
	{
		// When the snapshot exists it covers the whole client area, so erasing the background
		// first would only be painted over.
		if (screen_bmp == null)
		{
			base.OnPaintBackground(e);
		}
	}

	protected override void OnMouseDown(MouseEventArgs e)
	{
		base.OnMouseDown(e);
		if (e.Button == MouseButtons.Right)
		{
			cancel();
			return;
		}
		if (e.Button == MouseButtons.Left)
		{
			dragging = true;
			start = PointToScreen(e.Location);
			selection = new Rectangle(start, Size.Empty);
			// Capturing the mouse keeps mouse moves and the button-up coming to this form even if
			// the pointer leaves it.
			Capture = true;
			Invalidate();
		}
	}

	protected override void OnMouseMove(MouseEventArgs e)
	{
		base.OnMouseMove(e);
		if (dragging)
		{
			selection = rect_of(start, PointToScreen(e.Location));
			Invalidate();
		}
	}

	protected override void OnMouseUp(MouseEventArgs e)
	{
		base.OnMouseUp(e);
		// A click without any movement still completes, with a zero-sized selection and done set
		// to true.
		if (dragging && e.Button == MouseButtons.Left)
		{
			dragging = false;
			Capture = false;
			selection = rect_of(start, PointToScreen(e.Location));
			done = true;
			DialogResult = DialogResult.OK;
			Close();
		}
	}

	protected override void OnKeyDown(KeyEventArgs e)
	{
		base.OnKeyDown(e);
		if (e.KeyCode == Keys.Escape)
		{
			cancel();
		}
	}

	private void cancel()
	{
		dragging = false;
		done = false;
		selection = Rectangle.Empty;
		DialogResult = DialogResult.Cancel;
		Close();
	}

	/// <summary>
	/// Normalises two corners given in any order: (50,80) and (10,20) give X 10, Y 20, width 40 and
	/// height 60.
	/// </summary>
	private static Rectangle rect_of(Point a, Point b)
	{
		return new Rectangle(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Abs(a.X - b.X), Math.Abs(a.Y - b.Y));
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			screen_bmp?.Dispose();
			screen_bmp = null;
		}
		base.Dispose(disposing);
	}
}
