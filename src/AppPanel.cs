/*
 * Creates a borderless panel at a given position, size and back color and adds it to the parent's
 * controls in one call.
 */
using System.Drawing;
using System.Windows.Forms;


    class AppPanel : Panel {
        public AppPanel(Control parent, int h_loc, int v_loc, int h_size, int v_size, Color color_in) {
            /*Location*/
            Point pnl_loc = new Point(h_loc, v_loc);
            this.Location = pnl_loc;

            /*Size*/
            Size pnl_size = new Size(h_size, v_size);
            this.Size = pnl_size;

            /*Border*/
            this.BorderStyle = BorderStyle.None;

            /*Back Color*/
            this.BackColor = color_in;

            /*add to parent*/
            parent.Controls.Add(this);
        }
    }
