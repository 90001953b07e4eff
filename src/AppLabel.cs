/*
 * Creates auto-sized labels at a given position, font and text color and attaches them to a
 * parent; the parameterless constructor skips both setup and attaching, leaving init_lbl to the
 * caller.
 */
using System.Drawing;//text
using System.Windows.Forms;//label



class AppLabel : Label
{
    public AppLabel(Control parent, string text_in, Font font, int h_loc, int v_loc, Color txt_color) {
        init_lbl(text_in, font, h_loc, v_loc, txt_color);

        parent.Controls.Add(this);
    }
    public AppLabel(Control parent, string text_in, int h_loc, int v_loc, Color txt_color) {
        init_lbl(text_in, GCM.app_font, h_loc, v_loc, txt_color);

        parent.Controls.Add(this);
    }
    public AppLabel() { }

    /// <summary>
    /// No size is taken here; AutoSize lets the text and font decide it.
    /// </summary>
    public void init_lbl(string text_in, Font font, int h_loc, int v_loc, Color txt_color)
    {
        /*Location*/
        Point lbl_loc = new Point(h_loc, v_loc);
        this.Location = lbl_loc;

        /*Font*/
        this.Font = font;

        /*Text*/
        this.Text = text_in;

        this.ForeColor = txt_color;

        /*autosize*/
        this.AutoSize = true;
    }
}
