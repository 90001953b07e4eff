// Stand-in for the Win32 calls the program makes (user32.dll does not exist under Mono on
// Linux): the same work done with WinForms / GDI+ means.
using System;
using System.Drawing;
using System.Windows.Forms;

internal unsafe partial class Module1
{
	// the dots per inch of the window's screen
	internal static uint GetDpiForWindow(HWND__* hwnd)
	{
		using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
		{
			return (uint)Math.Round(g.DpiX);
		}
	}

	internal static bool ReleaseCapture()
	{
		Form f = Form.ActiveForm;
		if (f != null)
		{
			f.Capture = false;
		}
		return true;
	}

	// WM_NCLBUTTONDOWN on the caption (HTCAPTION): the window follows the mouse until the button is up
	internal static long SendMessageW(HWND__* hwnd, uint msg, ulong wparam, long lparam)
	{
		Form f = Control.FromHandle((IntPtr)hwnd) as Form;
		if (f == null || msg != 0xA1 || wparam != 2)
		{
			return 0;
		}
		Point start = Cursor.Position;
		Point origin = f.Location;
		while ((Control.MouseButtons & MouseButtons.Left) != 0 && !f.IsDisposed)
		{
			Point now = Cursor.Position;
			f.Location = new Point(origin.X + now.X - start.X, origin.Y + now.Y - start.Y);
			Application.DoEvents();
			System.Threading.Thread.Sleep(10);
		}
		return 0;
	}

	// the active form; with no window manager (bare X) none is active: the form holding the focus
	internal static HWND__* GetForegroundWindow()
	{
		Form f = Form.ActiveForm;
		if (f == null)
		{
			foreach (Form o in Application.OpenForms)
			{
				if (o.Visible && o.ContainsFocus)
				{
					f = o;
				}
			}
		}
		return f == null ? null : (HWND__*)f.Handle;
	}
}
