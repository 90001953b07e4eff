/*
 * Shows read-only text that wraps to the control's width and scrolls vertically with the mouse
 * wheel, painting everything itself. update_size_needed measures the wrapped text into
 * size_needed, update_layout turns that into maxScroll and clamps scrollOffset, and OnPaint draws
 * the text shifted up by scrollOffset, then overlays fades at the edges where more text is hidden.
 * Every change to text, font or layout remeasures before recomputing the layout, since maxScroll
 * depends on the fresh measurement. The control is clipped to a shape with square top corners and
 * rounded bottom corners.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

public class AppScrollLabel : Panel
{
    #region Private Members
    private string _text;
    private Font _font;
    private Size size_needed;
    private float scrollOffset = 0;
    private float lineHeight;
    private float maxScroll = 0;
    #endregion

    #region Constructors
    public AppScrollLabel(Control parent, string text_in, Font font_in, 
        int h_loc, int v_loc, int h_size, int v_size)
    {
        Point lbl_loc = new Point(h_loc, v_loc);
        this.Location = lbl_loc;

        Size lbl_size = new Size(h_size, v_size);
        this.Size = lbl_size;



        // The clip shape is built from the Width and Height just set.
        update_region_to_rounded_bottom_corners();

        this.DoubleBuffered = true;
        this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
          ControlStyles.AllPaintingInWmPaint |//no erase on resize
          ControlStyles.OptimizedDoubleBuffer,
          true);
        this.AutoScroll = false;

        _text = text_in;
        _font = font_in;
        lineHeight = font_in.GetHeight();
        update_size_needed();

        parent.Controls.Add(this);

        update_layout();
    }
    #endregion



    #region Public Properties
    public string text
    {
        get { return _text; }
        set
        {
            _text = value;
            this.update_size_needed();
            scrollOffset = 0;
            this.update_layout();
        }
    }
    public Font font
    {
        get { return _font; }
        set
        {
            _font = value;
            lineHeight = value.GetHeight();
            update_size_needed();
            scrollOffset = 0;
            this.update_layout();
        }
    }
    #endregion



    #region Control
    protected override void OnLayout(LayoutEventArgs e)
    {
        base.OnLayout(e);
        // Remeasuring on layout keeps the wrap width in step with ClientSize, which changes the
        // needed height.
        update_size_needed();
        update_layout();
    }
    #endregion



    #region Graphics
    protected override void OnPaint(PaintEventArgs e) {
        base.OnPaint(e);
        Graphics g = e.Graphics;
        // Shifting the drawing up by scrollOffset shows the part of the full-height text rectangle
        // starting at that offset; the transform is reset before the fades so they stay pinned to
        // the visible edges.
        float translateY = -scrollOffset;
        g.TranslateTransform(0, translateY);
        float width = ClientSize.Width;
        float height = size_needed.Height;
        var textArea = new RectangleF(0, 0, width, height);

        using ( var brush = new SolidBrush(this.ForeColor) ) {
            e.Graphics.DrawString(_text, _font, brush, textArea);
        }

        e.Graphics.ResetTransform();
        DrawFadeEffects(e.Graphics);
        GC.KeepAlive(this);
    }

    protected override void WndProc(ref Message m) {
        if (m.Msg == 0x20A) { // WM_MOUSEWHEEL
        // Handle scroll ourself
            if (maxScroll <= 0) {
                base.WndProc(ref m);
            }
            else {
                // The wheel delta is the signed high word of WParam, 120 per notch, and each notch
                // moves one lineHeight; with lineHeight 15 a delta of -240 grows the offset by 30,
                // which is then clamped to 0..maxScroll and repaints only if it moved.
                short scrollAmount = (short)(m.WParam.ToInt64() >> 16);
                float oldScroll = scrollOffset;
                float newScroll = (float)(oldScroll - lineHeight * (scrollAmount / 120.0));
                scrollOffset = newScroll;
                float clampedScroll = Math.Max(0, Math.Min(newScroll, maxScroll));
                scrollOffset = clampedScroll;
                if (clampedScroll != oldScroll) {
                    this.Invalidate();
                }
            }
        }
        else {
            base.WndProc(ref m);
        }
    }
    private void update_size_needed() {
        if ( string.IsNullOrEmpty(_text) ) {
            size_needed = new Size(0,0);
            GC.KeepAlive(this);
            return;
        }
        using ( Graphics g = this.CreateGraphics()) {
            // Measuring with the client width as the wrap limit matches the rectangle width
            // OnPaint draws into, so the height reflects the same line breaks; both sides are
            // rounded up.
            SizeF sizeF = g.MeasureString(_text, _font, this.ClientSize.Width);
            int height = (int)Math.Ceiling(sizeF.Height);
            int width = (int)Math.Ceiling(sizeF.Width);
            size_needed = new Size(width, height);
        }
        GC.KeepAlive(this);
    }


    private void DrawFadeEffects(Graphics g) {
        // The fade band is about 1.2 lines tall; each fade blends from the back color at alpha 160
        // at the edge to transparent toward the text.
        int fadeHeight = (int)Module1.round(lineHeight * 1.2);


        if (scrollOffset > 0.5f) {// Top fade
            Color sc = this.BackColor;
            Color fadeStart = Color.FromArgb(160, sc);
            Color fadeEnd = Color.FromArgb(0, sc);
            using (var brush = new LinearGradientBrush(
                new Rectangle(0, 0, this.Width, fadeHeight),
                fadeStart,
                fadeEnd,
                LinearGradientMode.Vertical)) {

                g.FillRectangle(brush, 0, 0, this.Width, fadeHeight);
            }
        }

        if (scrollOffset < maxScroll - 0.5) {// Bottom fade
            Color sc = this.BackColor;
            Color fadeStart = Color.FromArgb(0, sc);
            Color fadeEnd = Color.FromArgb(160, sc);
            int wid = this.Width;
            using ( var brush = new LinearGradientBrush(
                new Rectangle(0, this.Height - fadeHeight - 1, wid, fadeHeight+1),
                fadeStart,
                fadeEnd,
                LinearGradientMode.Vertical) ) {

                int x = this.Width;
                int y = this.Height - fadeHeight;

                g.FillRectangle(brush, 0, y, x, fadeHeight);
            }
        }
        GC.KeepAlive(this);
    }
    private void update_region_to_rounded_bottom_corners() {
        // With an mp_font height of 20 and a border thickness of 2, offs is 10, radius 8 and each
        // arc box 16 square; the path runs along the top and right edges, arcs around both bottom
        // corners and closes back to the top-left.
        int offs = (int)((GCM.mp_font).Height * .5);
        int border_thick = GCM.box_border_thickness;
        int radius = offs - border_thick;

        using ( var path = new GraphicsPath() ) {
            int wid = this.Width;
            int hht = this.Height;

            path.AddLine(0, 0, wid, 0);
            path.AddLine(wid, 0, wid, hht - radius);

            int rad = radius * 2;
            int bottom = hht - rad;
            path.AddArc(wid - rad, bottom, rad, rad, 0, 90);
            path.AddArc(0, bottom, rad, rad, 90, 90);

            path.CloseFigure();
            this.Region = new Region(path);
        }
        GC.KeepAlive(this);
    }
    #endregion



    #region Scrolling
    private void update_layout()
    {
        if (string.IsNullOrEmpty(_text)) {
            maxScroll = 0;
            scrollOffset = 0;
            this.Invalidate();
        } else {
            // Example: a needed height of 300 in a 100-pixel client gives maxScroll 200, and an
            // offset of 250 is pulled back to 200; text shorter than the client gives 0.
            float max_scroll = Math.Max(0, size_needed.Height - this.ClientSize.Height);
            maxScroll = max_scroll;
            scrollOffset = Math.Max(0, Math.Min(scrollOffset, max_scroll));
            this.Invalidate();
        }
    }
    #endregion

}
