/*
 * Shows a borderless pop-up that lists a node's comments as text boxes in a scrollable panel, with
 * delete and add buttons. A 200 ms timer closes the pop-up as soon as another window comes to the
 * foreground. When it is disposed, it saves the text box values through
 * get_textbox_vals_and_add_state and refreshes the owning box's comment icon. It then releases the
 * timer, tooltip, panel, button handlers and scaled images. Construction goes ahead only when
 * GCM.mf exists, and InitializeComponents shows the form before it fills it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data.SqlClient;

unsafe partial class objComments : Form
{
    /// <summary>
    /// One wheel delegate is shared by the panel and every text box, so ClearComments can detach it
    /// from each of them.
    /// </summary>
    private MouseEventHandler    mw_meh;
    private EventHandler        ctmr_eh;

              /// <summary>
              /// All delete buttons share odc_eh and all add buttons share oac_eh. Each button's
              /// Tag holds its item index.
              /// </summary>
              EventHandler        odc_eh;

              EventHandler        oac_eh;

    private List<Button>   del_event_buttons;
    private List<Button>   add_event_buttons;
    private int                    btn_size;
    private int                    pnl_width;
    /// <summary>
    /// Scaled copies of the main form's icons, created to fit one button. add_button picks the
    /// variant that matches the comment color.
    /// </summary>
    private Image                  comment_delete_10;
    private Image                  comment_delete_75;
    private Image                  comment_plus_10;
    private Image                  comment_plus_75;
    Node*                          repr_node;
    objBox                         obj_box;
    Point                          form_pos;
    private Panel                  scrollablePanel;
    private Timer                 focusCheckTimer;
    /// <summary>
    /// Each entry's key is the text the box was created with, and its value is the box itself.
    /// </summary>
    private List<KeyValuePair<string, TextBox>>    authorTextBoxList;
    private List<KeyValuePair<string, TextBox>>    commentTextBoxList;
    private TextBox                newAuthorTextBox;
    private TextBox                newCommentTextBox;
    private ToolTip                commentToolTip;


    /// <summary>
    /// When GCM.mf is null, no field is set and InitializeComponents is not called, yet constructed
    /// still becomes true.
    /// </summary>
    public objComments(objBox bx_in, Node* nd_in, Point form_pos_in)
    {
        bool constructed = false;
        try
        {
            if (GCM.mf != null)
            {
                repr_node = nd_in;

                form_pos = form_pos_in;
                obj_box = bx_in;

                InitializeComponents();
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
                base.Dispose(true);
        }
    }

    /// <summary>
    /// Saves first, while the text boxes still exist, and then updates the owning box's icon.
    /// Stopping the timer keeps a tick from calling Close during disposal. The images are disposed
    /// last, after ClearComments has disposed the panel and the buttons that show them.
    /// </summary>
    private void clean_up()
    {
        if (repr_node != null)
        {
            get_textbox_vals_and_add_state();
            if (obj_box != null)
            {
                obj_box.set_comment_icon();
            }
        }

        if (focusCheckTimer != null)
        {
            if (ctmr_eh != null)
            {
                focusCheckTimer.Tick -= ctmr_eh;
                ctmr_eh = null;
            }
            focusCheckTimer.Stop();
            if (focusCheckTimer != null)
                focusCheckTimer.Dispose();
            focusCheckTimer = null;
        }

        if (commentToolTip != null)
        {
            commentToolTip.RemoveAll();
            if (commentToolTip != null)
                commentToolTip.Dispose();
            commentToolTip = null;
        }

        ClearComments();

        if (odc_eh != null)
        {
            odc_eh = null;
        }

        if (oac_eh != null)
        {
            oac_eh = null;
        }

        if (comment_delete_10 != null)
        {
            comment_delete_10.Dispose();
            comment_delete_10 = null;
        }

        if (comment_delete_75 != null)
        {
            comment_delete_75.Dispose();
            comment_delete_75 = null;
        }

        if (comment_plus_10 != null)
        {
            comment_plus_10.Dispose();
            comment_plus_10 = null;
        }

        if (comment_plus_75 != null)
        {
            comment_plus_75.Dispose();
            comment_plus_75 = null;
        }

        return;
    }

    /// <summary>
    /// Without a node there is nothing to show, so the form closes at once. Sizes come from the
    /// font height. For example, a height of 15 gives btn_size 20, images of 19 pixels and a panel
    /// width of 180.
    /// </summary>
    private void InitializeComponents()
    {
        if (repr_node == null)
        {
            Close();
            return;
        }

        Font                    = GCM.app_font;
        btn_size    = Font.Height + 5;

        int button_image_size   = btn_size - 1;

        int panel_width         = Font.Height * 12;
        pnl_width   = panel_width;
        Width       = panel_width;

        AutoScroll  = true;
        FormBorderStyle = FormBorderStyle.None;
        ShowInTaskbar = false;

        // The form is shown before Location is set, so the default start position cannot override
        // form_pos.
        Show();

        Location = form_pos;

        authorTextBoxList = new List<KeyValuePair<string, TextBox>>(0);
        commentTextBoxList = new List<KeyValuePair<string, TextBox>>(0);

        // Checks every 200 ms whether this window is still in the foreground, and closes it when
        // it is not.
        focusCheckTimer = new Timer();
        focusCheckTimer.Interval = 200;
        ctmr_eh = new EventHandler(OnFocusCheckTimerTick);
        focusCheckTimer.Tick += ctmr_eh;
        focusCheckTimer.Start();

        this.mw_meh = new MouseEventHandler(ScrollablePanel_MouseWheel);

        this.odc_eh    = new EventHandler(OnDeleteClick);
        this.oac_eh   = new EventHandler(OnAddClick);

        commentToolTip = new ToolTip();

        this.del_event_buttons = new List<Button>(0);
        this.add_event_buttons = new List<Button>(0);

        comment_delete_10 = new Bitmap(GCM.mf.comment_delete_10, button_image_size, button_image_size);
        comment_delete_75 = new Bitmap(GCM.mf.comment_delete_75, button_image_size, button_image_size);
        comment_plus_10   = new Bitmap(GCM.mf.comment_plus_10, button_image_size, button_image_size);
        comment_plus_75   = new Bitmap(GCM.mf.comment_plus_75, button_image_size, button_image_size);

        // Runs last, after the lists, handlers, tooltip and images that it may use have been
        // created.
        PopulateComments();
    }

    /// <summary>
    /// Does nothing when there is no panel. Otherwise it detaches the wheel handler from the panel
    /// and every text box, empties both lists, disposes the panel along with its child controls,
    /// and detaches the shared click handlers from every recorded button.
    /// </summary>
    void ClearComments()
    {
        if (scrollablePanel != null)
        {
            if (mw_meh != null)
            {
                scrollablePanel.MouseWheel -= mw_meh;

                foreach (KeyValuePair<string, TextBox> kvp in authorTextBoxList)
                {
                    kvp.Value.MouseWheel -= this.mw_meh;
                }

                authorTextBoxList.Clear();

                foreach (KeyValuePair<string, TextBox> kvp in commentTextBoxList)
                {
                    kvp.Value.MouseWheel -= this.mw_meh;
                }

                commentTextBoxList.Clear();

                if (newAuthorTextBox != null)
                {
                    newAuthorTextBox.MouseWheel -= this.mw_meh;
                }
                if (newCommentTextBox != null)
                {
                    newCommentTextBox.MouseWheel -= this.mw_meh;
                }
            }

            if (scrollablePanel != null)
                scrollablePanel.Dispose();
            scrollablePanel = null;

            if (odc_eh != null)
            {
                foreach (Button x in this.del_event_buttons)
                {
                    x.Click -= this.odc_eh;
                }
            }

            this.del_event_buttons.Clear();

            if (oac_eh != null)
            {
                foreach (Button x in this.add_event_buttons)
                {
                    x.Click -= this.oac_eh;
                }
            }

            this.add_event_buttons.Clear();

        }
        GC.KeepAlive(this);
        return;
    }

    /// <summary>
    /// Adds a borderless square button at the panel's right edge. For example, a pnl_width of 180
    /// and a b_size of 20 give x = 160. A dark comment color selects the _10 images and a light one
    /// selects the _75 images. The Tag lets the shared handler tell which item was clicked.
    /// </summary>
    private void add_button(int b_size, int item_i, int v_pos, 
                       bool is_delete)
    {
        Button but = new Button();
        but.Text        = "";
        but.Width       = b_size;
        but.Height      = b_size;
        but.FlatStyle   = FlatStyle.Flat;
        but.FlatAppearance.BorderSize = 0;
        but.UseVisualStyleBackColor = false;
        but.Margin      = new Padding(0);
        but.Padding     = new Padding(0);
        but.BackColor   = GCM.comment_color;
        bool color_is_dark = Module1.is_color_dark(GCM.comment_color);
        if (GCM.mf != null)
        {
            if (is_delete)
            {
                if (color_is_dark)
                {
                    but.Image = comment_delete_10;
                }
                else
                {
                    but.Image = comment_delete_75;
                }
            }
            else
            {
                if (color_is_dark)
                {
                    but.Image = comment_plus_10;
                }
                else
                {
                    but.Image = comment_plus_75;
                }
            }
        }

        but.BackgroundImageLayout = ImageLayout.Stretch;

        scrollablePanel.Controls.Add(but);

        but.Location = new Point(this.pnl_width - b_size, v_pos);

        if (is_delete)
        {
            but.Click  += this.odc_eh;
            this.commentToolTip.SetToolTip(but, "Delete this comment.");
            this.del_event_buttons.Add(but);
        }
        else
        {
            but.Click += oac_eh;
            this.commentToolTip.SetToolTip(but, "Add this comment.");
            this.add_event_buttons.Add(but);
        }
        but.Tag = item_i;
        GC.KeepAlive(this);
        return;
    }

    /// <summary>
    /// Measures the text wrapped at the box width and adds 10 pixels, with a minimum height of 20.
    /// The Graphics object is disposed at the end.
    /// </summary>
    private static void AdjustTextBoxHeight(TextBox tb_in)
    {
        int tb_height;
        Graphics g = tb_in.CreateGraphics();
        int tb_width = tb_in.Width;
        Font tb_font = tb_in.Font;
        string tb_text = tb_in.Text;
        SizeF stringSize = g.MeasureString(tb_text, tb_font, tb_width);
        tb_height = (int)stringSize.Height + 10;
        tb_in.Height = Math.Max(tb_height, 20);

        if (g != null)
            g.Dispose();
    }

    /// <summary>
    /// An empty string gets a box five buttons tall, for example 100 pixels when btn_size is 20,
    /// and text gets a single button height. A small box leaves room for a button on the right.
    /// tb_vert_pos moves down by the final height so the next box stacks below this one. When the
    /// list is null, the box is not tracked.
    /// </summary>
    private TextBox AddTextBox(List<KeyValuePair<string, TextBox>> textBoxList, ref int tb_vert_pos, 
                              string str_in, bool adjust_height_to_text, bool is_small_box)
    {
        TextBox textBox = new TextBox();

        if (str_in == "")
        {
            textBox.Height = this.btn_size * 5;
        }
        else
        {
            textBox.Height = this.btn_size;
        }

        if (is_small_box)
        {
            textBox.Width = this.pnl_width - this.btn_size;
        }
        else
        {
            textBox.Width = this.pnl_width;
        }
        textBox.Location = new Point(0, tb_vert_pos);
        textBox.Text = str_in;
        textBox.Font = Font;

        textBox.BackColor = GCM.comment_color;
        textBox.BorderStyle = BorderStyle.None;
        textBox.Multiline = true;
        textBox.WordWrap = true;
        if (adjust_height_to_text)
        {
            AdjustTextBoxHeight(textBox);
        }
        scrollablePanel.Controls.Add(textBox);

        if (textBoxList != null)
        {
            textBoxList.Add(new KeyValuePair<string, TextBox>(str_in, textBox));
        }

        tb_vert_pos = (tb_vert_pos + textBox.Height);
        GC.KeepAlive(this);
        return textBox;
    }

    /// <summary>
    /// Delta is positive when the wheel turns up, so subtracting it scrolls up. The result is
    /// clamped between Minimum and Maximum. For example, with Value 350, Delta -120 and Maximum
    /// 400, the new value is 400.
    /// </summary>
    private void ScrollablePanel_MouseWheel(object sender, MouseEventArgs e)
    {
        VScrollProperties vsc_prop = scrollablePanel.VerticalScroll;
        int new_pos = Math.Min(scrollablePanel.VerticalScroll.Value - e.Delta, scrollablePanel.VerticalScroll.Maximum);
        vsc_prop.Value = Math.Max(scrollablePanel.VerticalScroll.Minimum, new_pos);

        GC.KeepAlive(this);
        return;
    }

    /// <summary>
    /// Compares this form's handle with the foreground window's handle. Closing a form that was
    /// shown modelessly disposes it, so clean_up then saves the comments.
    /// </summary>
    private unsafe
    void OnFocusCheckTimerTick(object sender, EventArgs e)
    {
        IntPtr th_han = this.Handle;
        IntPtr for_han = (IntPtr)Module1.GetForegroundWindow();
        if (th_han != for_han)
        {
            //We left this... Close!
            focusCheckTimer.Stop();
            Close();
        }
    }

    /// <summary>
    /// An empty new comment is ignored. Otherwise the current values are saved and the list is
    /// rebuilt with PopulateComments.
    /// </summary>
    void OnAddClick(object sender, EventArgs e)
    {
        if (newCommentTextBox.Text == "")
        {
            GC.KeepAlive(this);
            return;
        }
        get_textbox_vals_and_add_state();

        PopulateComments();

        return;
    }

    /// <summary>
    /// clean_up runs inside try, so base.Dispose(true) in finally still runs even if saving or
    /// releasing throws.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            try
            {
                clean_up();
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
        return;
    }
}
