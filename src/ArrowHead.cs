/*
 * Draws a filled triangular arrowhead whose tip sits on the point passed to the constructor,
 * pointing one of four ways chosen by orientation 1 to 4 (right, down, left, up as drawn); other
 * values act like 1. The constructor places the panel so the tip lands on that point,
 * GetTrianglePoints builds the triangle from orientation and arrowSize, and UpdateRegion clips the
 * control to that triangle so only the arrow shows and takes clicks. Setters that change the shape
 * rebuild the region before repainting.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

public class ArrowHead : Panel
{
    private int orientation;
    private Color arrowColor;
    private Size arrowSize;

    public ArrowHead(Control parent, int h_loc, int v_loc, int orientation)
    {
        this.orientation = orientation;
        arrowColor = GCM.box_connect_color;
        this.BackColor = Color.Transparent;
        if (orientation == 1) 
        {//left
            var size = new Size(14, 11); 
            arrowSize = size;
            // For orientation 1 the 14-wide panel ends at h_loc, so the tip at x 14 lands on it;
            // the cast truncates, so v_loc 100 gives a top of 94 rather than 94.5.
            var loc = new Point(h_loc - 14, (int)(v_loc - 5.5)); 
            this.Location = loc;
        }
        else if (orientation == 2)
        {//up
            var size = new Size(11, 14);
            arrowSize = size;
            // The panel's bottom edge is at v_loc, where the downward tip is drawn.
            var loc = new Point((int)(h_loc - 5.5), v_loc - 14);
            this.Location = loc;
        }
        else if (orientation == 3)
        {//right
            var size = new Size(14, 11);
            arrowSize = size;
            // The leftward tip at x 0 is h_loc itself.
            var loc = new Point(h_loc, (int)(v_loc - 5.5));
            this.Location = loc;
        }
        else if (orientation == 4)
        {//down
            var size = new Size(11, 14);
            arrowSize = size;
            // The upward tip at y 0 is v_loc itself.
            var loc = new Point((int)(h_loc - 5.5), v_loc);
            this.Location = loc;
        }
        else 
        {//it's supposed to be left but we'll just give it default values
            var size = new Size(14, 11);
            arrowSize = size;
            var loc = new Point(h_loc - 14, (int)(v_loc - 5.5));
            this.Location = loc;
        }
        
        this.SetStyle(ControlStyles.UserPaint//we are doing everything
        | ControlStyles.AllPaintingInWmPaint//no need to erase first
        | ControlStyles.OptimizedDoubleBuffer,//buffered drawing
        true);
        UpdateRegion();
        parent.Controls.Add(this);
    }

    public int Orientation {
        get { return orientation; }
        set {
            // Only a real change rebuilds the region, since the triangle depends on the
            // orientation.
            if (orientation != value) {
                orientation = value;
                UpdateRegion();
                this.Invalidate();
            }
        }
    }
    public Color ArrowColor {
        get { return arrowColor; }
        set {
            arrowColor = value;
            this.Invalidate();
        }
    }
    public Size ArrowSize {
        get { return arrowSize; }
        set{
            arrowSize = value;
            // Changing the size moves the triangle's corners, so Size and the region are both
            // updated.
            this.Size = value;
            UpdateRegion();
            this.Invalidate();
        }
    }



    protected override void OnPaint(PaintEventArgs e)
    {
        e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
        using (var arrowFillBrush = new SolidBrush(arrowColor)) {
            e.Graphics.FillPolygon(arrowFillBrush, GetTrianglePoints());
            base.OnPaint(e);
        }
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Points are in client coordinates within arrowSize; with 14 by 11, case 1 gives (0,0), (14,5)
    /// and (0,11), the tip at half height rounded down.
    /// </summary>
    private Point[] GetTrianglePoints()
    {
        int arrowWidth = arrowSize.Width;
        int arrowHeight = arrowSize.Height;
        Point[] points;
        switch (orientation)
        {
            case 1://right
                points = new Point[]
                {
                    new Point(0, 0),
                    new Point(arrowWidth, arrowHeight / 2),
                    new Point(0, arrowHeight)
                };
                break;
            case 2://down
                points = new Point[]
                {
                    new Point(0, 0),
                    new Point(arrowWidth / 2, arrowHeight),
                    new Point(arrowWidth, 0)
                };
                break;
            case 3://left
                points = new Point[]
                {
                    new Point(arrowWidth, 0),
                    new Point( 0, arrowHeight / 2),
                    new Point( arrowWidth, arrowHeight)
                };
                break;
            case 4://up
                points = new Point[]
                {
                    new Point(0, arrowHeight),
                    new Point(arrowWidth / 2, 0),
                    new Point( arrowWidth, arrowHeight)
                };
                break;
            default://right
                points = new Point[]
                {
                    new Point(0, 0),
                    new Point(arrowWidth, arrowHeight / 2),
                    new Point(0, arrowHeight)
                };
                break;
        }
        GC.KeepAlive(this);
        return points;
    }

    private void UpdateRegion()
    {
        using (var path = new GraphicsPath()) {
            path.AddPolygon(GetTrianglePoints());
            // The old region is disposed before being replaced, so each shape change leaves only
            // the new one.
            if (this.Region != null) {
                this.Region?.Dispose();
                this.Region = null;
            }
            this.Region = new Region(path);
        }
        GC.KeepAlive(this);
    }
}
