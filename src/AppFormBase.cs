/*
 * Builds a borderless-style WinForms window whose caption row is a custom panel holding an icon, a
 * label and a close button. The constructor runs InitializeForm, then createCustomTitleBar, then
 * set_tb_size and set_tb_color, so the window handle and fonts exist before the controls are made,
 * and the controls exist before they are sized and coloured. The handler delegates made in
 * createCustomTitleBar are kept in fields so that DetachTitleBarHandlers, called from Dispose, can
 * unsubscribe those same instances.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class AppFormBase : Form
{
    /// <summary>
    /// Chains to the parameterless constructor first, so the label text given here replaces the
    /// GCM.mainform_name text set in createCustomTitleBar.
    /// </summary>
    public AppFormBase(string tb_lbl_text) : this()
    {
        this.tb_lbl.Text = tb_lbl_text;
        // GC.KeepAlive keeps the form reachable up to this point; the same call ends most members
        // below.
        GC.KeepAlive(this);
    }

    public AppFormBase()
    {
        // The four calls are virtual and run from the base constructor, so overrides in a derived
        // class run before that class's constructor body.
        InitializeForm();
        createCustomTitleBar();
        set_tb_size();
        set_tb_color();
    }

    private unsafe void DetachTitleBarHandlers()
    {
        // Each removal below runs only when both the control and the stored delegate are non-null,
        // and the fields are then nulled, so a second call does nothing.
        Module1.remove_click_handler(this.tb_close_btn, this.tb_close_eh);
        // The mouse-down delegate is read once here and removed from the panel, the label and the
        // icon, because createCustomTitleBar attached it to all three.
        MouseEventHandler md_eh = this.tb_md_eh;
        Button button = this.tb_close_btn;
        if (button != null)
        {
            EventHandler enter_eh = this.tb_close_btn_me;
            if (enter_eh != null)
            {
                button.MouseEnter -= enter_eh;
                this.tb_close_btn_me = null;
            }
            EventHandler leave_eh = this.tb_close_btn_ml;
            if (leave_eh != null)
            {
                this.tb_close_btn.MouseLeave -= leave_eh;
                this.tb_close_btn_ml = null;
            }
        }
        if (md_eh != null)
        {
            Panel panel2 = this.tb_pnl;
            if (panel2 != null)
            {
                panel2.MouseDown -= this.tb_md_eh;
            }
            Label label2 = this.tb_lbl;
            if (label2 != null)
            {
                label2.MouseDown -= this.tb_md_eh;
            }
            if (this.tb_ico != null)
            {
                this.tb_ico.MouseDown -= this.tb_md_eh;
            }
            this.tb_md_eh = null;
        }
    }

    /// <summary>
    /// Lays out the caption controls in pixels from the app font, and throws no exception to the
    /// caller: any failure goes to the catch. Example: a font Height of 18 gives a bar height of
    /// 32, a 20×20 icon at (8,5), the label at x 33, and 44.8 passed to Module1.round for the close
    /// button width.
    /// </summary>
    public virtual void set_tb_size()
    {
        try
        {
            this.tb_lbl.Font = GCM.app_font;
            this.tb_lbl.Font = GCM.app_font;
            float close_font_size = 14f;
            if (GCM.app_font != null)
            {
                // The close glyph is 2 pixels smaller than the app font, for example size 16 gives
                // 14; 14 is used only when the app font is null.
                close_font_size = GCM.app_font.Size - 2f;
            }
            this.tb_close_btn.Font = new Font("Segoe MDL2 Assets", close_font_size, FontStyle.Regular, GraphicsUnit.Pixel);
            int height = this.TitleBarHeight;
            int font_h = GCM.app_font.Height;
            this.tb_pnl.Height = height;
            int ico_size = font_h + 2;
            this.tb_ico.Size = new Size(ico_size, ico_size);
            this.tb_ico.Location = new Point(8, 5);
            this.tb_lbl.Location = new Point(this.tb_ico.Right + 5, 8);
            this.tb_close_btn.Width = (int)Module1.round(height * 1.4);
        }
        catch (Exception err)
        {
            // Builds an AppMessageBoxError from the exception message and disposes it; nothing is
            // rethrown.
            AppMessageBoxError appMessageBoxError = new AppMessageBoxError(err.Message);
            appMessageBoxError.Dispose();
        }
        GC.KeepAlive(this);
    }

    public virtual void set_tb_color(Color tb_color_light, Color tb_color_dark, Color tb_txt_color_light, Color tb_txt_color_dark)
    {
        try
        {
            // Chooses the dark or light pair from the panel colour, not the title bar colour. The
            // close button background matches the panel so it blends in, and its text colour
            // matches the label, which tb_close_btn_MouseLeave relies on.
            if (Module1.is_color_dark(GCM.panel_color))
            {
                this.tb_pnl.BackColor = tb_color_dark;
                this.tb_lbl.ForeColor = tb_txt_color_dark;
                this.tb_close_btn.BackColor = tb_color_dark;
                this.tb_close_btn.ForeColor = tb_txt_color_dark;
            }
            else
            {
                this.tb_pnl.BackColor = tb_color_light;
                this.tb_lbl.ForeColor = tb_txt_color_light;
                this.tb_close_btn.BackColor = tb_color_light;
                this.tb_close_btn.ForeColor = tb_txt_color_light;
            }
        }
        catch (Exception err)
        {
            AppMessageBoxError appMessageBoxError = new AppMessageBoxError(err.Message);
            appMessageBoxError.Dispose();
        }
        GC.KeepAlive(this);
    }

    public virtual void set_tb_color()
    {
        // Applies the four title bar colours held in GCM.
        set_tb_color(GCM.title_bar_color_light, GCM.title_bar_color_dark, GCM.title_bar_txt_color_light, GCM.title_bar_txt_color_dark);
    }

    private void OnCloseClicked(object sender, EventArgs e)
    {
        Close();
    }

    public virtual unsafe void OnTitleBarMouseDown(object sender, MouseEventArgs e)
    {
        // Acts only on the left button. Capture is released before the message is sent to the
        // stored window handle; this runs for presses on the panel, the label and the icon.
        if (e.Button == MouseButtons.Left)
        {
            Module1.ReleaseCapture();
            Module1.SendMessageW(this.hwnd, 161U, 2UL, 0L);
        }
        GC.KeepAlive(this);
    }

    private void tb_close_btn_MouseEnter(object sender, EventArgs e)
    {
        this.tb_close_btn.ForeColor = Color.White;
        GC.KeepAlive(this);
    }

    private void tb_close_btn_MouseLeave(object sender, EventArgs e)
    {
        // Restores the colour from the label, which set_tb_color gives the same text colour as the
        // close button.
        this.tb_close_btn.ForeColor = this.tb_lbl.ForeColor;
        GC.KeepAlive(this);
    }

    protected virtual int ResizeBorder
    {
        get
        {
            return 6;
        }
    }

    protected virtual int TitleBarHeight
    {
        get
        {
            // The bar is the font height plus 14 pixels, for example 18 + 14 = 32.
            int result = GCM.app_font.Height + 14;
            GC.KeepAlive(this);
            return result;
        }
    }

    protected virtual bool IsInDraggableArea(Point clientPos)
    {
        // True only for Y in the range from 0 up to but not including TitleBarHeight, and only
        // when no child control lies at the point. Example: with a height of 32, Y = 10 qualifies,
        // while Y = 32 does not.
        return clientPos.Y >= 0 && clientPos.Y < this.TitleBarHeight && !this.IsOverControl(clientPos);
    }

    protected virtual void createCustomTitleBar()
    {
        this.tb_pnl = new Panel();
        this.tb_pnl.Dock = DockStyle.Top;
        this.Controls.Add(this.tb_pnl);
        this.tb_ico = new PictureBox();
        this.tb_ico.SizeMode = PictureBoxSizeMode.StretchImage;
        // The icon and image come from GCM.mf when it is set; otherwise they are loaded from the
        // MainForm resources, and the image is made from that icon.
        if (GCM.mf != null)
        {
            this.tb_ico.Image = GCM.mf.tb_ico.Image;
            this.Icon = GCM.mf.Icon;
        }
        else
        {
            this.Icon = (Icon)new System.ComponentModel.ComponentResourceManager(typeof(MELDANO.MainForm)).GetObject("DesignRationaleAppCPP.Icon");
            this.tb_ico.Image = this.Icon.ToBitmap();
        }
        this.tb_pnl.Controls.Add(this.tb_ico);
        this.tb_close_btn = new Button();
        this.tb_close_btn.Dock = DockStyle.Right;
        this.tb_close_btn.FlatStyle = FlatStyle.Flat;
        this.tb_close_btn.Text = "\uE8BB";
        this.tb_close_btn.FlatAppearance.BorderSize = 0;
        this.tb_close_btn.FlatAppearance.MouseOverBackColor = Color.FromArgb(232, 17, 35);
        this.tb_close_btn.FlatAppearance.MouseDownBackColor = Color.FromArgb(139, 10, 20);
        this.tb_pnl.Controls.Add(this.tb_close_btn);
        this.tb_lbl = new Label();
        this.tb_lbl.Text = GCM.mainform_name;
        this.tb_lbl.AutoSize = true;
        this.tb_pnl.Controls.Add(this.tb_lbl);
        // The delegates are stored so that DetachTitleBarHandlers can remove these exact
        // instances.
        this.tb_close_eh = new EventHandler(this.OnCloseClicked);
        this.tb_md_eh = new MouseEventHandler(this.OnTitleBarMouseDown);
        this.tb_close_btn_me = new EventHandler(this.tb_close_btn_MouseEnter);
        this.tb_close_btn_ml = new EventHandler(this.tb_close_btn_MouseLeave);
        this.tb_close_btn.Click += this.tb_close_eh;
        this.tb_pnl.MouseDown += this.tb_md_eh;
        this.tb_lbl.MouseDown += this.tb_md_eh;
        this.tb_ico.MouseDown += this.tb_md_eh;
        this.tb_close_btn.MouseEnter += this.tb_close_btn_me;
        this.tb_close_btn.MouseLeave += this.tb_close_btn_ml;
        GC.KeepAlive(this);
    }

    public virtual unsafe void InitializeForm()
    {
        // Reading Handle forces the native window to be created, so hwnd is valid before the fonts
        // are initialised against it.
        this.hwnd = (HWND__*)this.Handle.ToPointer();
        this.AutoScaleMode = AutoScaleMode.None;
        // Fonts are initialised when either font is null.
        if (GCM.app_font == null || GCM.mp_font == null)
        {
            Module1.init_fonts(this.hwnd, null);
        }
        this.ControlBox = false;
        this.DoubleBuffered = true;
        this.Text = "native title bar";
        this.BackColor = GCM.panel_color;
        // With a manual start position, the caller must set Location.
        this.StartPosition = FormStartPosition.Manual;
        this.FormBorderStyle = FormBorderStyle.FixedSingle;
    }

    private bool IsOverControl(Point clientPos)
    {
        // Checks only the form's direct children at the point.
        return base.GetChildAtPoint(clientPos) != null;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            try
            {
                // The finally block makes sure base disposal still runs if detaching throws. On
                // the finalizer path, the handlers are not touched.
                DetachTitleBarHandlers();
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

    public Panel tb_pnl;

    public Button tb_close_btn;

    public Label tb_lbl;

    public PictureBox tb_ico;

    public unsafe HWND__* hwnd;

    private EventHandler tb_close_eh;

    private EventHandler tb_close_btn_me;

    private EventHandler tb_close_btn_ml;

    private MouseEventHandler tb_md_eh;
}
