/*
 * Extends AppFormBase into a sizable window with minimize and maximize buttons on its custom title
 * bar. createCustomTitleBar builds these buttons after the base bar exists and stores their click
 * handlers in fields, so CleanupTitleBarButtons can detach the same delegates during disposal. The
 * maximize button toggles between the Maximized and Normal states, saving the bounds before
 * maximizing and reapplying them on restore; a title bar double-click takes the same path.
 * set_tb_size and set_tb_color let the base class style its own parts first, then style the two
 * new buttons to match.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

public class AppFormResizable : AppFormBase
{
    public System.Windows.Forms.Button tb_min_btn;
    public System.Windows.Forms.Button tb_max_btn;

    private EventHandler tb_max_eh;
    private EventHandler tb_min_eh;

    private bool _nearTop = false;
    private bool _NormalBoundsSet = false;
    private bool _isRestoring = false;
    /// <summary>
    /// Captured just before maximizing and reapplied on restore only once _NormalBoundsSet is true.
    /// </summary>
    private Rectangle _normalBounds;
    private IntPtr _currentMonitor;

    public AppFormResizable(string tb_lbl_text) : base(tb_lbl_text)
    {
    }
    public AppFormResizable() : base()
    {
    }
	[HandleProcessCorruptedStateExceptions()]
    protected override void Dispose(bool disposing)
    {
		// When disposing, the handlers are detached first; the finally block makes base disposal
		// run even if detaching throws.
		if (disposing)
		{
			try
			{
				this.CleanupTitleBarButtons();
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
    private void CleanupTitleBarButtons()
    {
            this._nearTop = false;
            this._currentMonitor = IntPtr.Zero;
            // Passes the delegate instances kept in tb_max_eh and tb_min_eh when the buttons were
            // created.
            Module1.remove_click_handler(this.tb_max_btn, this.tb_max_eh);
            Module1.remove_click_handler(this.tb_min_btn, this.tb_min_eh);
            GC.KeepAlive(this);
    }
    public override void set_tb_size()
    {
        base.set_tb_size();
        // Copies the close button's font and width, so it relies on base.set_tb_size having run
        // first; any exception's message goes to AppMessageBoxError instead of propagating.
        try
        {
            this.tb_max_btn.Font = this.tb_close_btn.Font;
            this.tb_min_btn.Font = this.tb_close_btn.Font;
            this.tb_max_btn.Width = this.tb_close_btn.Width;
            this.tb_min_btn.Width = this.tb_close_btn.Width;
        }
        catch (Exception exception)
        {
            using (AppMessageBoxError box = new AppMessageBoxError(exception.Message))
            {
            }
        }
        GC.KeepAlive(this);
    }
    public override void set_tb_color(Color tb_color_light, Color tb_color_dark, Color tb_txt_color_light, Color tb_txt_color_dark)
    {
        base.set_tb_color(tb_color_light, tb_color_dark, tb_txt_color_light, tb_txt_color_dark);
        try
        {
            // The light or dark pair is picked from GCM.panel_color, not from the colors passed
            // in.
            if (Module1.is_color_dark(GCM.panel_color))
            {
                this.tb_min_btn.BackColor = tb_color_dark;
                this.tb_min_btn.ForeColor = tb_txt_color_dark;
                this.tb_max_btn.BackColor = tb_color_dark;
                this.tb_max_btn.ForeColor = tb_txt_color_dark;
            }
            else
            {
                this.tb_min_btn.BackColor = tb_color_light;
                this.tb_min_btn.ForeColor = tb_txt_color_light;
                this.tb_max_btn.BackColor = tb_color_light;
                this.tb_max_btn.ForeColor = tb_txt_color_light;
            }
        }
        catch (Exception exception)
        {
            using (AppMessageBoxError box = new AppMessageBoxError(exception.Message))
            {
            }
        }
        GC.KeepAlive(this);
    }
    public override void set_tb_color()
    {
        // Supplies the GCM title bar colors to the four-argument overload.
        this.set_tb_color(GCM.title_bar_color_light, GCM.title_bar_color_dark, GCM.title_bar_txt_color_light, GCM.title_bar_txt_color_dark);
    }

    private void OnMinClicked(object sender, EventArgs e)
    {
        this.WindowState = FormWindowState.Minimized;
    }

    private void OnMaxClicked(object sender, EventArgs e)
    {
        if (this.WindowState == FormWindowState.Maximized)
        {
            // _isRestoring stays true while the state changes and the saved bounds are reapplied.
            this._isRestoring = true;
            this.WindowState = FormWindowState.Normal;
            if (this._NormalBoundsSet)
            {
                base.Bounds = this._normalBounds;
            }
            this._isRestoring = false;
        }
        else
        {
            this._normalBounds = this.Bounds;
            this._NormalBoundsSet = true;
            this.WindowState = FormWindowState.Maximized;
        }
    }

    public override void OnTitleBarMouseDown(object sender, MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Left)
        {
            if (e.Clicks == 2)
            {
                // A left double-click toggles maximize, then clamps a negative Top to zero (e.g.
                // -8 becomes 0). A single left press goes to the base handler, and other buttons
                // are ignored.
                this.OnMaxClicked(null, null);
                if (this.Top <= 0)
                {
                    this.Top = 0;
                }
            }
            else
            {
                base.OnTitleBarMouseDown(sender, e);
            }
        }
    }

    protected override void createCustomTitleBar()
    {
        base.createCustomTitleBar();
        // The close button and label are removed and added back after the new buttons, which fixes
        // their place in the Controls collection and therefore the docking order.
        this.tb_pnl.Controls.Remove(this.tb_close_btn);
        this.tb_pnl.Controls.Remove(this.tb_lbl);
        this.tb_min_btn = new System.Windows.Forms.Button();
        this.tb_min_btn.Dock = DockStyle.Right;
        this.tb_min_btn.FlatStyle = FlatStyle.Flat;
        this.tb_min_btn.Text = "\uE921";
        this.tb_min_btn.FlatAppearance.BorderSize = 0;
        this.tb_pnl.Controls.Add(this.tb_min_btn);

        this.tb_max_btn = new System.Windows.Forms.Button();
        this.tb_max_btn.Dock = DockStyle.Right;
        this.tb_max_btn.FlatStyle = FlatStyle.Flat;
        this.tb_max_btn.FlatAppearance.BorderSize = 0;
        this.tb_pnl.Controls.Add(this.tb_max_btn);
        this.tb_pnl.Controls.Add(this.tb_close_btn);
        this.tb_pnl.Controls.Add(this.tb_lbl);
        // Kept in fields so that CleanupTitleBarButtons can remove these exact handlers.
        this.tb_max_eh = new EventHandler(this.OnMaxClicked);
        this.tb_min_eh = new EventHandler(this.OnMinClicked);
        this.tb_max_btn.Click += this.tb_max_eh;
        this.tb_min_btn.Click += this.tb_min_eh;
        GC.KeepAlive(this);
    }

    public override void InitializeForm()
    {
        this._nearTop = false;
        base.InitializeForm();
        // Set after base.InitializeForm so that this border style is the one that remains.
        this.FormBorderStyle = FormBorderStyle.Sizable;
    }
}
