/*
 * Makes a borderless TextBox look framed by nesting it in two AppPanels: borderPnl fills the
 * requested rectangle on the parent in the border color, innerPnl is inset by the border thickness
 * in the button color, and the text box sits inside innerPnl. The border is therefore the strip of
 * borderPnl left uncovered. Visibility is mirrored to both panels, Height reports the outer panel,
 * each paste route goes to HandlePaste, and a vertical scrollbar is switched on only when the text
 * outgrows the box.
 */
using System;
using System.Drawing;//text
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;//textbox

partial class AppTextBox : TextBox{
        public AppPanel borderPnl;
        public AppPanel innerPnl;
    /// <summary>
    /// One delegate instance is kept so the same handler can be removed from both TextChanged and
    /// Resize.
    /// </summary>
    private EventHandler text_change_eh;

    public AppTextBox(Control parent, string text_in, int h_loc, int v_loc, int h_size, int v_size) {

        init_tb(parent, text_in, h_loc, v_loc, h_size, v_size);
    }
    public AppTextBox(Control parent, string text_in, int h_loc, int v_loc, int h_size) {

        init_tb(parent, text_in, h_loc, v_loc, h_size);
    }
    public AppTextBox() { }

    private void remove_text_change_handlers()
    {
        var text_changed = text_change_eh;
        if (text_changed != null)
        {
            this.TextChanged -= text_changed;
            this.Resize -= text_change_eh;
            text_change_eh = null;
        }
    }

    /// <summary>
    /// Hides the inherited Height and reports the whole framed control; it needs init_tb to have
    /// run, since borderPnl is set there.
    /// </summary>
    public new int Height {
        get {
            int hh = borderPnl.Height;
            GC.KeepAlive(this);
            return hh;
        }
    }

    /// <remarks>
    /// <paramref name="parent"></paramref> needs to be whatever you want the border to belong to
    /// </remarks>
    public void init_tb(Control parent, string text_in, int h_loc, int v_loc, int h_size, int v_size) {

        /*basic (min usable) setup*/
        int border_thickness = GCM.box_border_thickness;
        int offs = border_thickness * 3;
        // Widths below three border thicknesses are raised to that; with a thickness of 2 the
        // minimum is 6.
        if (h_size < offs) { h_size = offs; }//removing complexity.


        /*integrity of label*/
        this.TextChanged += text_change_eh = new EventHandler(OnTextChanged);
        this.Resize += text_change_eh;


        /*textbox*/
        this.BorderStyle = BorderStyle.None;
        this.ScrollBars = ScrollBars.None;

        /*Font*/
        this.Font = GCM.app_font;

        /*Text*/
        this.Text = text_in;

        //where to draw the text
        int top_left = border_thickness * 2;
        // Coordinates are relative to innerPnl, which the text box is added to below.
        Point txt_loc = new Point(top_left, border_thickness + 2);
        this.Location = txt_loc;

        //inner size with padding
        int inner_w = h_size - (border_thickness * 2);

        Size txt_size = new Size(inner_w, v_size - (border_thickness * 4)); 
        this.Size = txt_size;


        /*Color*/
        this.BackColor = GCM.button_color;
        this.ForeColor = GCM.panel_text_color;
        this.AutoSize = false;

        /*Filler Panel & Passthrough Border*/
        borderPnl = new AppPanel(parent, h_loc, v_loc, h_size, v_size, GCM.btn_border_color);
        innerPnl = new AppPanel(borderPnl, border_thickness, border_thickness,
            inner_w, v_size-(border_thickness * 2), GCM.button_color);
        innerPnl.Controls.Add(this);
    }
    /// <remarks>
    /// needs to be whatever you want the border to belong to
    /// </remarks>
    public void init_tb(Control parent, string text_in, int h_loc, int v_loc, int h_size) {
        int v_size;

        int offsets = GCM.box_border_thickness * 2;
        // With a 16-pixel font and a border of 2 the box is 16 + 4 + 7 = 27 pixels tall.
        v_size = GCM.app_font.Height + offsets + 7;//5 pad is overkill, but 7 is the magic number

        init_tb(parent, text_in, h_loc, v_loc, h_size, v_size);
    }



    #region Event Handling
    [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
        // Ctrl+V and Shift+Insert are consumed here, returning true so the key goes no further;
        // WM_PASTE is caught in WndProc, so the base paste never runs.
        if (keyData == (Keys.V | Keys.Control)) {
            this.HandlePaste();
            return true;
        }

        if (keyData == (Keys.Insert | Keys.Shift)) {
            this.HandlePaste();
            return true;
        }

        return base.ProcessCmdKey(ref msg, keyData);
    }
    protected override void WndProc(ref Message m) {
        const int WM_PASTE = 0x0302;//simple

        switch (m.Msg) {
            case WM_PASTE:
            this.HandlePaste();
            break;
            default:
            base.WndProc(ref m);
            break;
        }
    }

    protected override void SetVisibleCore([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool value) {
        base.SetVisibleCore(value);
        if (borderPnl != null) { borderPnl.Visible = value; }
        if (innerPnl != null) { innerPnl.Visible = value; }

        GC.KeepAlive(this);
    }
    private void OnTextChanged(object sender, EventArgs e) {
        if (this.Multiline || this.WordWrap || this.IsHandleCreated) {
            this.UpdateScrollbar();
        }
    }
    private void UpdateScrollbar() {
        int client_ht = this.ClientSize.Height;
        Size layout_pr = new Size(this.ClientSize.Width, int.MaxValue);
        Font F = this.Font;
        // The added space makes a trailing line break count as a line; the height is measured with
        // word breaks at the client width.
        string t = this.Text + " ";

        var text_size = TextRenderer.MeasureText(t, F, layout_pr, TextFormatFlags.WordBreak);
        if (text_size.Height > client_ht) {
            this.ScrollBars = ScrollBars.Vertical;
        } else {
            this.ScrollBars = ScrollBars.None;
        }
    }
    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        // When disposing, the handlers are removed first and base disposal runs in finally, so it
        // still happens if removal throws.
        if (disposing)
            try
            {
                remove_text_change_handlers();
            }
            finally
            {
                base.Dispose(true);
            }
        else
            base.Dispose(false);
    }
    #endregion
}
