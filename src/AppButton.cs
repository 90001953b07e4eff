/*
 * Builds a rounded, owner-painted button: the constructors position, size, color and attach it to
 * a parent, and OnPaint redraws the fill, border, centered text and focus cue whenever it is
 * invalidated. The border color is held in _borderColor and read only while painting, so the
 * BorderColor setter invalidates to make a change visible.
 */
using System;//for disposal
using System.Drawing;//text
using System.Windows.Forms;//button


partial class AppButton : Button {
    private Color _borderColor;

    /// <summary>
    /// A v_size of 0 becomes the font height plus 8, and an h_size of 0 then becomes four times
    /// that height; for a 16-pixel font that gives a 96 by 24 button.
    /// </summary>
    public AppButton(Control parent, string text_in, Font font, int h_loc, int v_loc, int h_size, int v_size) {
        _borderColor = GCM.btn_border_color;

        /*Location*/
        Point btn_loc = new Point(h_loc, v_loc);
        this.Location = btn_loc;

        /*Size*/
        if (v_size == 0) {
            v_size = font.Height + 8;
        }
        if (h_size == 0) {
            h_size = v_size * 4;
        }
        Size btn_size = new Size(h_size, v_size);
        this.Size = btn_size;

        /*Font*/
        this.Font = font;

        /*Text*/
        this.Text = text_in;
        this.ForeColor = GCM.panel_text_color;

        /*Back Color*/
        this.BackColor = GCM.button_color;

        /*Interraction*/
        this.SetStyle(ControlStyles.Selectable, true);
        this.TabStop = true;

        /*add to parent*/
        parent.Controls.Add(this);
    }
    public AppButton(Control parent, string text_in, int h_loc, int v_loc, int h_size, int v_size) 
        : this(parent, text_in, GCM.app_font, h_loc, v_loc, h_size, v_size) {}

    public Color BorderColor {
        get { return _borderColor; }
        set {
            _borderColor = value;
            this.Invalidate();
        }
    }

    protected override void OnPaint(PaintEventArgs pe) {
        Graphics g = pe.Graphics;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

        Color pBackcolor;
        if (this.Parent != null) {
            pBackcolor = this.Parent.BackColor;
        }
        else { pBackcolor = this.BackColor; }
        // Clearing to the parent's back color makes the corners outside the rounded path blend
        // with whatever holds the button; with no parent the button's own color is used.
        g.Clear(pBackcolor);
        RectangleF bounds = new RectangleF(0.5f, 0.5f, this.Width - 1, this.Height - 1);
        using ( System.Drawing.Drawing2D.GraphicsPath Roundborder = GetRoundedRect(bounds, 10) )
        using ( SolidBrush fill_brush = new SolidBrush(this.BackColor) )
        using ( Pen pen_path = new Pen(_borderColor, GCM.box_border_thickness) )
        using ( StringFormat sf = new StringFormat() )
        using ( SolidBrush font_brush = new SolidBrush(this.ForeColor) ) {
            // The previous region is disposed before a new one is built from the same path, so the
            // visible and clickable area follows the rounded shape.
            if (this.Region != null) {
                this.Region?.Dispose();
                this.Region = null;
            }

            this.Region = new Region(Roundborder);
            g.FillPath(fill_brush, Roundborder);//fill
            g.DrawPath(pen_path, Roundborder);//border

            // Draw text
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            g.DrawString(this.Text, this.Font, font_brush, bounds, sf);//text

            if (this.Focused) {
                // The focus cue is inset 4 pixels on each side, so it sits inside the border.
                Rectangle focusRect = new Rectangle(4, 4, this.Width - 8, this.Height - 8);

                ControlPaint.DrawFocusRectangle(g, focusRect, this.ForeColor, this.BackColor);
            }
        }
        GC.KeepAlive(this);
    }
}
