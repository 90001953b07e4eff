/*
 * Builds a resizable window whose fill-docked panel holds buttons that set an explanation label's
 * text, along with two link labels and a group of controls that are shown or hidden together. The
 * constructor sizes the font from the screen height and creates one delegate per button and link,
 * keeping each in a field. It then adds the panel, takes the form height from the first normal
 * layout, and only after that subscribes to Resize. On each resize, prepare_for_resize detaches
 * every click handler recorded in bindings and empties the panel, and then the maximized or normal
 * layout is rebuilt. Dispose detaches the stored delegates and releases the fonts before the base
 * form is disposed.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Drawing;

partial class ShowObjectExplain : AppFormResizable
{
    /// <summary>
    /// Each click delegate is created once and kept, so dispose_managed can hand these same
    /// instances to Module1.remove_click_handler.
    /// </summary>
    private EventHandler                           epb_eh;
    private EventHandler                           eub_eh;
    private EventHandler                           emb_eh;
    private EventHandler                           erb_eh;
    private EventHandler                           eab_eh;
    private EventHandler                           eeb_eh;
    private EventHandler                           edb_eh;
    private EventHandler                           eob_eh;
    private EventHandler                           eir_eh;

    /// <summary>
    /// Both link delegates point at methods on GCM.mf. prepare_for_resize detaches them from the
    /// links, and dispose_managed detaches them and then drops them.
    /// </summary>
    LinkLabelLinkClickedEventHandler               l_lllc_eh;

    LinkLabelLinkClickedEventHandler               e_lllc_eh;
    /// <summary>
    /// Resize delegate. It is attached only after the first layout and is removed in
    /// dispose_managed.
    /// </summary>
    private EventHandler                           r_eh;

    /// <summary>
    /// Pairs a button with the handler that add_button attached to it, so prepare_for_resize can
    /// detach that handler before the panel's controls are cleared.
    /// </summary>
    private class ButtonBinding
    {
        public Button            button;
        public EventHandler      handler;

        public ButtonBinding(Button b, EventHandler h)
        {
            button = b;
            handler = h;
        }
    }

    private AppLabel              headerLabel;

    private Panel                   layoutPanel;

    private Font                 bolt_font;

    private Font                 int_req_obj_font;

    private AppButton              explainPRJbutton;
    private AppButton              explainUSYbutton;
    private AppButton              explainMANbutton;
    private AppButton              explainREQbutton;
    LinkLabel                      link1;
    LinkLabel                      emailLink;
    private AppButton              explainARGbutton;
    private AppButton              explainEVDbutton;
    private AppLabel               footerLabel;
    private AppLabel               numberLabel;

    Button                    explainIntegrationRequirementbutton;
    private AppButton              explainDPRbutton;
    private AppButton              explainOPTbutton;

    private AppLabel               explainLabel;

    /// <summary>
    /// Only add_button adds entries, and only when it is given a handler. The list is emptied on
    /// every resize.
    /// </summary>
    private List<ButtonBinding> bindings;

    /// <summary>
    /// Controls that hide_int_req_controls and show_int_req_controls toggle as one group. The list
    /// is cleared on each resize, so a layout has to fill it again.
    /// </summary>
    private List<Control>         int_req_controls;

    /// <summary>
    /// Font size in pixels, which is screen height divided by 60. For example, a Y of 1080 from
    /// screen_fraction_to_pixels(1.0, 1.0) gives 18.
    /// </summary>
    float fh;
    int         left_pos;
    int         y_pos;


    int         half_lwr_shift;
    int         lwr_shift;

    int         half_obj_dist;
    int         obj_dist;

    int         half_h;
    int         h_button;

    /// <summary>
    /// w_button and h_button give the size of every button that add_button creates.
    /// </summary>
    int         half_w;
    int         w_button;


    public ShowObjectExplain()
        : base("The Galvovia objects")
    {
        // If any step below throws, constructed stays false and the finally block disposes the
        // base form. The exception still propagates to the caller.
        bool constructed = false;
        try
        {
            tb_min_btn.Visible = false;

            int_req_controls = new List<Control>(0);

            Point pixels = Module1.screen_fraction_to_pixels(1.0, 1.0);
            float f = (float)pixels.Y / 60f;
            this.fh = f;
            // GraphicsUnit.Pixel ties the text size to screen pixels rather than to points.
            Font f1 = new Font(GCM.app_font.Name, f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.Font = f1;

            this.bindings = new List<ButtonBinding>(0);

            this.epb_eh = new EventHandler(this.explainPRJbutton_Click);
            this.eub_eh = new EventHandler(this.explainUSYbutton_Click);
            this.emb_eh = new EventHandler(this.explainMANbutton_Click);
            this.erb_eh = new EventHandler(this.explainREQbutton_Click);
            this.eab_eh = new EventHandler(this.explainARGbutton_Click);
            this.eeb_eh = new EventHandler(this.explainEVDbutton_Click);
            this.edb_eh = new EventHandler(this.explainDPRbutton_Click);
            this.eob_eh = new EventHandler(this.explainOPTbutton_Click);
            this.eir_eh = new EventHandler(this.explainIntegrationRequirementButton_Click);

            this.l_lllc_eh = new LinkLabelLinkClickedEventHandler(GCM.mf.OnLinkClicked);
            this.e_lllc_eh = new LinkLabelLinkClickedEventHandler(GCM.mf.OnEmailLinkClicked);

            // r_eh is still null here, so the combination holds just this one handler.
            r_eh = r_eh + new EventHandler(MyForm_Resize);

            // Width grows with the font. For example, a Font.Height of 21 gives 22 * 40 = 880
            // pixels.
            this.Width = (this.Font.Height + 1) * 40;
            this.left_pos = 10;

            // add_button places buttons on layoutPanel, so the panel must exist before any layout
            // runs.
            add_layout_panel();

            this.Height = apply_normal_layout();

            // Resize is attached only after Height is set, so setting the size above does not run
            // MyForm_Resize and rebuild the layout a second time.
            this.Resize += r_eh;

            Point pt = Module1.screen_fraction_to_pixels(0.2, 0.1);
            Module1.place_form(this, pt, 20);
            constructed = true;
        }
        finally
        {
            if (!constructed)
                base.Dispose(true);
        }
    }

    /// <summary>
    /// Releases the fonts, detaches every stored click, link and resize delegate, and nulls the
    /// fields. Dispose calls it before the base form is disposed.
    /// </summary>
    private void dispose_managed()
    {
        if (bolt_font != null)
            bolt_font.Dispose();
        bolt_font = null;

        if (int_req_obj_font != null)
            int_req_obj_font.Dispose();
        int_req_obj_font = null;

        if (text_font != null)
            text_font.Dispose();
        text_font = null;

        Module1.remove_click_handler(explainPRJbutton, epb_eh);

        Module1.remove_click_handler(explainUSYbutton, eub_eh);

        Module1.remove_click_handler(explainMANbutton, emb_eh);

        Module1.remove_click_handler(explainREQbutton, erb_eh);

        Module1.remove_click_handler(explainARGbutton, eab_eh);

        Module1.remove_click_handler(explainEVDbutton, eeb_eh);

        Module1.remove_click_handler(explainDPRbutton, edb_eh);

        Module1.remove_click_handler(explainOPTbutton, eob_eh);

        Module1.remove_click_handler(explainIntegrationRequirementbutton, eir_eh);

        // Each link handler is detached before its field is nulled. If the order were reversed,
        // the -= would be skipped and the handler would stay attached to the link.
        if (link1 != null)
        {
            if (l_lllc_eh != null)
            {
                link1.LinkClicked -= l_lllc_eh;
            }
        }

        if (l_lllc_eh != null)
        {
            l_lllc_eh = null;
        }

        if (emailLink != null)
        {
            if (e_lllc_eh != null)
            {
                emailLink.LinkClicked -= e_lllc_eh;
            }
        }

        if (e_lllc_eh != null)
        {
            e_lllc_eh = null;
        }

        // Removing the resize handler stops any layout rebuild from running while the form is
        // being torn down.
        if (r_eh != null)
        {
            this.Resize -= r_eh;
            r_eh = null;
        }
        return;
    }

    /// <summary>
    /// Hides every control in the group. set_explain_text calls this each time it runs.
    /// </summary>
    private void hide_int_req_controls()
    {
        foreach (Control c in this.int_req_controls)
        {
            c.Visible = false;
        }

        GC.KeepAlive(this);
        return;
    }

    /// <summary>
    /// Makes every control in the group visible again. The group holds only what the current layout
    /// added.
    /// </summary>
    private void show_int_req_controls()
    {
        foreach (Control c in this.int_req_controls)
        {
            c.Visible = true;
        }

        GC.KeepAlive(this);
        return;
    }

    /// <summary>
    /// Undoes the current layout so that a new one can be built. It disposes the fonts, detaches
    /// the recorded button and link handlers, and then empties both the group list and the panel.
    /// </summary>
    private void prepare_for_resize()
    {
        if (bolt_font != null)
            bolt_font.Dispose();
        bolt_font = null;

        if (int_req_obj_font != null)
            int_req_obj_font.Dispose();
        int_req_obj_font = null;

        foreach (ButtonBinding bb in this.bindings)
        {
            Button b = bb.button;
            if (b != null)
            {
                EventHandler h = bb.handler;
                if (h != null)
                {
                    b.Click -= h;
                }
            }
        }

        // Clearing bindings after the handlers are detached lets the next layout start with an
        // empty list, so no stale entries pile up across resizes.
        this.bindings.Clear();

        // Unlike dispose_managed, this keeps the link delegate fields, so the same instances can
        // be attached again after the rebuild.
        if (link1 != null)
        {
            if (l_lllc_eh != null)
            {
                link1.LinkClicked -= l_lllc_eh;
            }
        }

        if (emailLink != null)
        {
            if (e_lllc_eh != null)
            {
                emailLink.LinkClicked -= e_lllc_eh;
            }
        }

        this.int_req_controls.Clear();

        // Removes every child from the panel. The layout that runs next adds a fresh set.
        this.layoutPanel.Controls.Clear();

        GC.KeepAlive(this);
        return;
    }


    /// <summary>
    /// Runs on every Resize, including a change of WindowState, and rebuilds from scratch. A
    /// maximized window gets the maximized layout and any other state gets the normal one. Here the
    /// height returned by apply_normal_layout is not used.
    /// </summary>
    private void MyForm_Resize(object sender, EventArgs e)
    {
        this.prepare_for_resize();

        if (this.WindowState == FormWindowState.Maximized)
        {
            apply_maximized_layout();
        }
        else
        {
            apply_normal_layout();
        }
    }

    /// <summary>
    /// Converts the native wide string to managed text and creates the button on layoutPanel at the
    /// given location, with the shared w_button by h_button size. When the handler is null, nothing
    /// is attached and nothing is recorded, so prepare_for_resize never touches that button.
    /// </summary>
    private unsafe AppButton add_button(std.wstring* text, Point location, Color fore, Color back, 
                                    EventHandler handler, Font font)
    {
        AppButton ret;
        ret = new AppButton(layoutPanel, Helpers.to_managed_string(text), font, location.X, location.Y, w_button, h_button);

        ret.BorderColor = GCM.box_border_color;
        ret.ForeColor = fore;
        ret.BackColor = back;

        if (handler != null)
        {
            ret.Click += handler;
            ButtonBinding bb = new ButtonBinding(ret, handler);
            this.bindings.Add(bb);
        }

        GC.KeepAlive(this);
        return ret;
    }

    /// <summary>
    /// Creates the panel that fills the form, with no scrolling. SetChildIndex 0 puts it at the
    /// front of the z-order, which makes it the last control docked, so Fill takes only the space
    /// that other docked controls leave.
    /// </summary>
    private void add_layout_panel()
    {
        layoutPanel = new Panel();
        layoutPanel.Dock = DockStyle.Fill;
        layoutPanel.BackColor = GCM.panel_color;
        layoutPanel.AutoScroll = false;
        this.Controls.Add(layoutPanel);
        this.Controls.SetChildIndex(layoutPanel, 0);

        GC.KeepAlive(this);
        return;
    }


    /// <summary>
    /// Chooses the bullet text when the form is maximized and the normal text otherwise, then hides
    /// the int_req_controls group. A caller that needs that group visible must call
    /// show_int_req_controls after this.
    /// </summary>
    private unsafe void set_explain_text(std.wstring* normal, std.wstring* bullet)
    {
        string info;

        if (this.WindowState == FormWindowState.Maximized)
        {
            info = Helpers.to_managed_string(bullet);
            explainLabel.Text = info;
        }
        else
        {
            info = Helpers.to_managed_string(normal);
            explainLabel.Text = info;
        }

        hide_int_req_controls();
    }


    /// <summary>
    /// Managed cleanup runs inside try, and base.Dispose(true) runs in finally, so the base form is
    /// disposed even if dispose_managed throws.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            try
            {
                dispose_managed();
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
