/*
 * A modal color picker that keeps a preset swatch grid, three channel text boxes, three 0–255
 * channel sliders, a brightness slider and a preview panel with RGB and hex labels all showing the
 * public SelectedColor. Every input handler sets updatingControls, rewrites SelectedColor, then
 * calls the set* helpers to push the new value into the other controls; the flag stops the text
 * boxes' TextChanged handlers from re-entering when the helpers write their text. Handler
 * delegates are kept in fields so cleanup_handlers can detach the same instances during Dispose.
 * InputTextBoxDialog is a separate multiline text dialog, either read-only with a Close button or
 * editable with OK/Cancel, whose text is read back through ResultText.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

public class ShowColorPicker : AppFormBase
{
    /// <summary>
    /// The result the caller reads back; starts as color_in, and any edit rebuilds it with
    /// three-argument Color.FromArgb, which makes alpha 255, while a swatch click copies the
    /// swatch's BackColor as is.
    /// </summary>
    public Color SelectedColor;
    System.Windows.Forms.FlowLayoutPanel colorGridPanel;
    AppPanel previewPanel;
    AppTextBox rBox, gBox, bBox;
    AppLabel brightnessLabel;
    AppLabel rgbLabel;
    AppLabel hexLabel;
    AppButton okButton;
    AppButton cancelButton;
    TrackBar rSlider;
    TrackBar gSlider;
    TrackBar bSlider;
    TrackBar lightnessSlider;

    List<AppButton> color_buttons;

    /// <summary>
    /// One delegate shared by every swatch button, kept so cleanup_handlers can detach that exact
    /// instance from each button.
    /// </summary>
    EventHandler cbc_eh = null;

    /// <summary>
    /// One stored delegate per text box and slider, nulled once detached so a second cleanup pass
    /// skips it.
    /// </summary>
    EventHandler rbc_eh = null;
    EventHandler rsc_eh = null;
    EventHandler gbc_eh = null;
    EventHandler gsc_eh = null;
    EventHandler bbc_eh = null;
    EventHandler bsc_eh = null;
    EventHandler lsl_eh = null;
    /// <summary>
    /// Re-entrancy guard: while true, every input handler returns without acting.
    /// </summary>
    bool updatingControls;
    /// <summary>
    /// Set only when the application font is larger than the screen-based cap; otherwise stays
    /// null, and Dispose releases it only if set.
    /// </summary>
    Font small_font;

    public ShowColorPicker(Color color_in, Point form_pos)
        : base("Pick a Color")
    {
        try
        {
            // Raised before any control exists and cleared only at the end of construction, so
            // events fired while controls are built and first filled are ignored.
            updatingControls = true;

            SelectedColor = color_in;

            // Adjust font size
            Point base_phys_size = Module1.screen_fraction_to_pixels(1d, 1d);
            // Integer division before the float conversion, so a height of 1080 gives a cap of 25,
            // not 25.7.
            float font_size_max = base_phys_size.Y / 42;

            // Conditionally adjust size if the screen size is small.
            if( GCM.app_font.Size > font_size_max )
                this.Font = small_font = new Font( GCM.app_font.Name, font_size_max, FontStyle.Regular, GraphicsUnit.Pixel );
            else
                this.Font = GCM.app_font;

            // The font height is the unit for the whole layout; with fh 20 the margin is 10 and
            // the form starts at 280 by 600 before its height is trimmed to fit the buttons.
            int fh = this.Font.Height;
            int margin = (int)Math.Round(fh * 0.5, MidpointRounding.AwayFromZero);

            // Form size
            this.Size = new Size(fh * 14, fh * 30);
            this.TopMost = true;

            // ypos is a running vertical cursor that each row below advances.
            int ypos = TitleBarHeight;

            // this.Controls = color controls
            colorGridPanel = new System.Windows.Forms.FlowLayoutPanel();
            colorGridPanel.Location = new Point(margin, ypos);
            int color_grid_height = fh * 10;
            colorGridPanel.Size = new Size(fh * 13, color_grid_height);
            colorGridPanel.WrapContents = true;
            colorGridPanel.AutoSize = false;
            colorGridPanel.BackColor = GCM.panel_color;

            // Preset swatches in display order (18 pastels, 6 neutrals, 6 darks); the flow panel
            // wraps them into rows.
            Color[] krayola = new Color[]{
                // Pastels        
                System.Drawing.Color.LightPink,
                System.Drawing.Color.LightCoral,
                System.Drawing.Color.LightSalmon,
                System.Drawing.Color.NavajoWhite,
                System.Drawing.Color.AntiqueWhite,
                System.Drawing.Color.LightGoldenrodYellow,
                System.Drawing.Color.LightYellow,
                System.Drawing.Color.FloralWhite,
                System.Drawing.Color.FromArgb( 227, 233, 181 ),
                System.Drawing.Color.FromArgb( 200, 245, 190 ),
                System.Drawing.Color.LightGreen,
                System.Drawing.Color.LightSeaGreen,
                System.Drawing.Color.FromArgb( 128, 216, 212 ),
                System.Drawing.Color.FromArgb( 176, 235, 233 ),
                System.Drawing.Color.LightCyan,
                System.Drawing.Color.LightSkyBlue,
                System.Drawing.Color.LightBlue,
                System.Drawing.Color.LightSteelBlue,

                // Neutrals
                System.Drawing.Color.White,
                System.Drawing.Color.FromArgb(230,230,230),
                System.Drawing.Color.LightGray,
                System.Drawing.Color.DarkGray,
                System.Drawing.Color.LightSlateGray,
                System.Drawing.Color.Black,
                
                // Darks
                System.Drawing.Color.FromArgb( 139, 0, 0 ),
                System.Drawing.Color.FromArgb( 184, 134, 11 ),
                System.Drawing.Color.FromArgb( 0, 100, 0 ),
                System.Drawing.Color.FromArgb( 0, 139, 139 ),
                System.Drawing.Color.FromArgb( 25, 25, 112 ),
                System.Drawing.Color.FromArgb( 75, 0, 130) };

            color_buttons = new List<AppButton>(0);
            // Must exist before AddColorButton runs, because each button subscribes to this field;
            // subscribing a null delegate adds nothing and the swatches would not respond.
            cbc_eh = new EventHandler(ColorButton_Click);

            for (int i = 0; i < krayola.Length; i++)
                AddColorButton(krayola[i]);

            Controls.Add(colorGridPanel);

            ypos += (color_grid_height + margin);

            // Panel to show selected color
            int previewPanelSize = fh * 2;

            // Square preview whose BackColor setLabels keeps equal to SelectedColor.
            previewPanel = new AppPanel(this, margin, ypos,
                previewPanelSize, previewPanelSize, Color.White);
            previewPanel.BorderStyle = BorderStyle.FixedSingle;

            // Box Controls ------------------------------------------------------
            int controlh = fh + margin;
            // Labels start at 3fh, just right of the preview, which spans margin to margin + 2fh
            // (10 to 50 with fh 20, labels at 60).
            int left_pad = fh * 3;
            int box_x = previewPanelSize + margin;

            // Labels
            rgbLabel = new AppLabel(this, "", Font, left_pad, ypos, GCM.panel_text_color);
            rgbLabel.Size = new Size(fh * 11, controlh);
            rgbLabel.Font = Font;

            hexLabel = new AppLabel(this, "", Font, left_pad, controlh + ypos, GCM.panel_text_color);
            hexLabel.Size = new Size(fh * 11, controlh);

            ypos += previewPanel.Size.Height + margin + fh;

            // Rows
            int boxw = left_pad;
            // Sliders start at 6fh; the 3fh-wide boxes starting at box_x (2fh + margin) end at
            // 5.5fh, leaving half a font height between them.
            int rowx = fh * 6;
            AppLabel txt_lbl;

            // R
            txt_lbl = new AppLabel(this, "R:", Font, margin, ypos + 4, GCM.panel_text_color);
            // The initial text comes from color_in and the handler is attached only afterwards, so
            // filling the box fires nothing.
            rBox = new AppTextBox(this, SelectedColor.R.ToString(), box_x, ypos, boxw, controlh);
            rBox.Font = Font;

            rbc_eh = new EventHandler(rBox_Changed);
            rBox.TextChanged += rbc_eh;

            // Added to Controls in the loop below, where its 0–255 range is also set; its Value is
            // set from the color only by setRGBSliders at the end of the constructor.
            rSlider = new System.Windows.Forms.TrackBar();
            rSlider.Location = new Point(rowx, ypos);
            rsc_eh = new EventHandler(rSlider_Changed);
            rSlider.Scroll += rsc_eh;

            ypos += rSlider.Size.Height + 4;

            // G
            txt_lbl = new AppLabel(this, "G:", Font, margin, ypos + 4, GCM.panel_text_color);
            gBox = new AppTextBox(this, SelectedColor.G.ToString(), box_x, ypos, boxw, controlh);
            gBox.Font = Font;

            gbc_eh = new EventHandler(gBox_Changed);
            gBox.TextChanged += gbc_eh;

            gSlider = new System.Windows.Forms.TrackBar();
            gSlider.Location = new Point(rowx, ypos);
            gsc_eh = new EventHandler(gSlider_Changed);
            gSlider.Scroll += gsc_eh;

            ypos += gSlider.Size.Height + 4;

            // B
            txt_lbl = new AppLabel(this, "B:", Font, margin, ypos + 4, GCM.panel_text_color);
            bBox = new AppTextBox(this, SelectedColor.B.ToString(), box_x, ypos, boxw, controlh);
            bBox.Font = Font;

            bbc_eh = new EventHandler(bBox_Changed);
            bBox.TextChanged += bbc_eh;

            bSlider = new System.Windows.Forms.TrackBar();
            bSlider.Location = new Point(rowx, ypos);
            bsc_eh = new EventHandler(bSlider_Changed);
            bSlider.Scroll += bsc_eh;

            ypos += bSlider.Height;

            // Sliders

            TrackBar[] slds = new TrackBar[] {rSlider, gSlider, bSlider};
            int w_add = fh * 6 + margin;

            // A 0–255 range matches one color channel, so setRGBSliders can assign R, G and B
            // directly without clamping.
            for( int j = 0; j < slds.Length; j++ )
            {
                TrackBar t = slds[j];
                t.Minimum = 0;
                t.Maximum = 255;
                t.TickFrequency = 16;
                t.Width = w_add;
                Controls.Add(t);
            }
                        

            // Restarts the cursor from the last slider's actual position and height rather than
            // the running ypos.
            var pt1 = slds[slds.Length - 1].Location;
            var sz = slds[slds.Length - 1].Size;
            ypos = sz.Height + pt1.Y + 4;

            // Brightness runs 0–255 and shows the rounded average of the three channels.
            lightnessSlider = new System.Windows.Forms.TrackBar();
            lightnessSlider.Minimum = 0;
            lightnessSlider.Maximum = 255;
            lightnessSlider.TickFrequency = 20;
            lightnessSlider.Value = 0;
            lightnessSlider.Width = w_add;
            lightnessSlider.Location = new Point(rowx, ypos);
            
            lsl_eh = new EventHandler(BrightnessSlider_Changed);
            lightnessSlider.Scroll += lsl_eh;
            
            Controls.Add(lightnessSlider);

            int lblY = lightnessSlider.Location.Y + 4;
            brightnessLabel = new AppLabel(this, "Brightness", Font, margin, lblY, GCM.panel_text_color);
            brightnessLabel.Size = new Size(fh * 4, margin + fh);

            // OK/Cancel Buttons       
            ypos += lightnessSlider.Size.Height + 2;
            // Both buttons carry a DialogResult, so clicking either closes the modal dialog with
            // that result; SelectedColor keeps whatever was last picked either way.
            okButton = new AppButton(this, "OK", Font, margin, ypos);
            okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            Controls.Add(okButton);

            int xpos = okButton.Right + margin;
            cancelButton = new AppButton(this, "Cancel", Font, xpos, ypos);
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Controls.Add(cancelButton);

            // Trims the form height to end a double margin below the buttons.
            this.Height = (cancelButton.Bottom + margin * 2);

            // The boxes already hold the initial channel values, so only the sliders and labels
            // need filling here.
            setBrightnessSlider();
            setRGBSliders();
            setLabels();

            // Show it on the screen
            Module1.place_form(this, form_pos, 10);
            updatingControls = false;
        }
        catch
        {
            // Releases the partly built form before rethrowing the constructor's exception.
            base.Dispose(true);
            throw;
        }
    }

    /// <summary>
    /// Detaches every stored handler from its control; the null checks skip controls or delegates
    /// that were never created or were already detached.
    /// </summary>
    private void cleanup_handlers()
    {
        if (cbc_eh != null)
        {
            foreach (AppButton appb in color_buttons)
                appb.Click -= cbc_eh;
            cbc_eh = null;
        }
        color_buttons.Clear();

        if (rBox != null && rbc_eh != null)
        {
            rBox.TextChanged -= rbc_eh;
            rbc_eh = null;
        }

        if (rSlider != null && rsc_eh != null)
        {
            rSlider.Scroll -= rsc_eh;
            rsc_eh = null;
        }

        if (gBox != null && gbc_eh != null)
        {
            gBox.TextChanged -= gbc_eh;
            gbc_eh = null;
        }

        if (gSlider != null && gsc_eh != null)
        {
            gSlider.Scroll -= gsc_eh;
            gsc_eh = null;
        }


        if (bBox != null && bbc_eh != null)
        {
            bBox.TextChanged -= bbc_eh;
            bbc_eh = null;
        }

        if (bSlider != null && bsc_eh != null)
        {
            bSlider.Scroll -= bsc_eh;
            bsc_eh = null;
        }

        if (lightnessSlider != null && lsl_eh != null)
        {
            lightnessSlider.Scroll -= lsl_eh;
            lsl_eh = null;
        }
    }

    /// <summary>
    /// Each swatch is a square 1.7 font heights wide with 3 px margin per side; with fh 20 that is
    /// 34 px, or a 40 px cell, so the 260 px grid holds 6 per row and the 30 presets fill 5 rows,
    /// 200 px, the grid's height.
    /// </summary>
    void AddColorButton(Color color)
    {
        AppButton appb = new AppButton(colorGridPanel, "", 0, 0,
            (int)Math.Round(Font.Height * 1.7, MidpointRounding.AwayFromZero), (int)Math.Round(Font.Height * 1.7, MidpointRounding.AwayFromZero));
        appb.BackColor = color;
        appb.Margin = new Padding(3);

        // Kept in color_buttons so cleanup_handlers can unsubscribe every button.
        appb.Click += cbc_eh;
        color_buttons.Add(appb);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Takes the clicked swatch's BackColor as the new color and refreshes all four views, since no
    /// control already holds it.
    /// </summary>
    private void ColorButton_Click(object sender, EventArgs e)
    {
        if (!updatingControls)
        {
            updatingControls = true;

            Button btn = (Button)sender;
            Color color = btn.BackColor;
            SelectedColor = color;

            setRGB_boxes();
            setBrightnessSlider();
            setRGBSliders();
            setLabels();

            updatingControls = false;
        }
    }

    /// <summary>
    /// Combines the slider's new R with the current G and B; setRGBSliders is skipped because the
    /// moved slider already shows its value. With (10, 20, 30) and R moved to 200 the color becomes
    /// (200, 20, 30) and brightness 83.
    /// </summary>
    private void rSlider_Changed(object sender, EventArgs e)
    {
        if (!updatingControls)
        {
            updatingControls = true;

            int rv = rSlider.Value;
            int gv = SelectedColor.G;
            int bv = SelectedColor.B;
            Color updated_color = Color.FromArgb(rv, gv, bv);
            SelectedColor = updated_color;

            setRGB_boxes();
            setBrightnessSlider();
            setLabels();
            updatingControls = false;
        }
    }

    /// <summary>
    /// Same as the red slider, replacing only the green channel.
    /// </summary>
    private void gSlider_Changed(object sender, EventArgs e)
    {
        if (!updatingControls)
        {
            updatingControls = true;

            int rv = SelectedColor.R;
            int gv = gSlider.Value;
            int bv = SelectedColor.B;
            Color updated_color = Color.FromArgb(rv, gv, bv);
            SelectedColor = updated_color;

            setRGB_boxes();
            setBrightnessSlider();
            setLabels();
            updatingControls = false;
        }
    }

    /// <summary>
    /// Same as the red slider, replacing only the blue channel.
    /// </summary>
    private void bSlider_Changed(object sender, EventArgs e)
    {
        if (!updatingControls)
        {
            updatingControls = true;

            int rv = SelectedColor.R;
            int gv = SelectedColor.G;
            int bv = bSlider.Value;
            Color updated_color = Color.FromArgb(rv, gv, bv);
            SelectedColor = updated_color;

            setRGB_boxes();
            setBrightnessSlider();
            setLabels();
            updatingControls = false;
        }
    }

    /// <summary>
    /// The flags pick the channel; getBoxVal sets and clears the guard itself.
    /// </summary>
    private void rBox_Changed(object sender, EventArgs e)
    {
        if (!updatingControls)
        {
            getBoxVal(rBox, true, false, false);
        }
    }

    private void gBox_Changed(object sender, EventArgs e)
    {
        if (!updatingControls)
        {
            getBoxVal(gBox, false, true, false);
        }
    }

    private void bBox_Changed(object sender, EventArgs e)
    {
        if (!updatingControls)
        {
            getBoxVal(bBox, false, false, true);
        }
    }

    // Update the R/G/B values based on the brightness slider
    private void BrightnessSlider_Changed(object sender, EventArgs e)
    {
        // Scales all three channels by slider/average so their ratios are kept; (100, 50, 0) has
        // average 50, and moving the slider to 100 gives ratio 0.5 and (200, 100, 0).
        if (!updatingControls)
        {
            updatingControls = true;

            int r = SelectedColor.R;
            int g = SelectedColor.G;
            int b = SelectedColor.B;
            int lightval;
            double avg;
            double ratio;
            Color newcol;

            avg = ((double)r + (double)g + (double)b) / 3.0;
            lightval = lightnessSlider.Value;

            // Brightness 0 forces black outright, which also avoids dividing by a zero ratio.
            if (lightval == 0)
            {
                newcol = Color.FromArgb(0, 0, 0);
                SelectedColor = newcol;
            }
            else if (avg == 0)
            {
                newcol = Color.FromArgb(lightval, lightval, lightval);
                SelectedColor = newcol;
            }
            else
            {
                ratio = avg / (double)lightval;
                r = (int)Math.Round((double)r / ratio, MidpointRounding.AwayFromZero);
                g = (int)Math.Round((double)g / ratio, MidpointRounding.AwayFromZero);
                b = (int)Math.Round((double)b / ratio, MidpointRounding.AwayFromZero);
                // Clamping can leave the real average below the slider: (100, 50, 0) at slider 200
                // scales to (400, 200, 0) and clamps to (255, 200, 0); the brightness slider is
                // not reset to match.
                r = Math.Min(255, Math.Max(0, r));
                g = Math.Min(255, Math.Max(0, g));
                b = Math.Min(255, Math.Max(0, b));
                newcol = Color.FromArgb(r, g, b);
                SelectedColor = newcol;
            }
            setRGB_boxes();
            setRGBSliders();
            setLabels();

            updatingControls = false;
        }
    }


    /// <summary>
    /// Writing Text raises TextChanged; every caller sets updatingControls first, so the box
    /// handlers do nothing.
    /// </summary>
    private void setRGB_boxes()
    {
        rBox.Text = SelectedColor.R.ToString();
        gBox.Text = SelectedColor.G.ToString();
        bBox.Text = SelectedColor.B.ToString();
        GC.KeepAlive(this);
    }

    /// <summary>
    /// The average of three 0–255 values always lies in the slider's range; (10, 20, 31) averages
    /// 20.33 and rounds to 20.
    /// </summary>
    private void setBrightnessSlider()
    {
        int r = SelectedColor.R;
        int g = SelectedColor.G;
        int b = SelectedColor.B;
        int lightval = (int)Math.Round(
            ((double)r + (double)g + (double)b) / 3.0, MidpointRounding.AwayFromZero);

        lightnessSlider.Value = lightval;
        GC.KeepAlive(this);
    }

    private void setRGBSliders()
    {
        rSlider.Value = SelectedColor.R;
        gSlider.Value = SelectedColor.G;
        bSlider.Value = SelectedColor.B;
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Each channel prints as two uppercase hex digits, so (255, 128, 0) shows as #FF8000.
    /// </summary>
    private void setLabels()
    {
        Color newcol = SelectedColor;
        previewPanel.BackColor = newcol;
        rgbLabel.Text = $"RGB: {newcol.R}, {newcol.G}, {newcol.B}";
        hexLabel.Text = $"HEX: #{newcol.R:X2}{newcol.G:X2}{newcol.B:X2}";
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Each caller passes exactly one true flag; def holds that channel's current value for
    /// restoring the box when its text is not a number.
    /// </summary>
    private void getBoxVal(TextBox box_in, bool rv, bool gv, bool bv)
    {
        updatingControls = true;
        int val;

        int def = 0;
        if (rv)
            def = SelectedColor.R;
        if (gv)
            def = SelectedColor.G;
        if (bv)
            def = SelectedColor.B;

        // An empty box counts as 0 but its text stays empty, so the user can keep typing.
        if (box_in.Text == "")
            val = 0;
        else if (!int.TryParse(box_in.Text, out val))
        {
            // Text such as "12a" is put back to the previous channel value and the color is left
            // unchanged.
            box_in.Text = def.ToString();
            updatingControls = false;
            return;
        }

        // Out-of-range numbers are clamped: "300" becomes 255 and "-5" becomes 0, and the box is
        // rewritten to match below.
        val = Math.Min(255, Math.Max(0, val));

        if (rv)
        {
            SelectedColor = Color.FromArgb(val, SelectedColor.G, SelectedColor.B);
        }
        if (gv)
        {
            SelectedColor = Color.FromArgb(SelectedColor.R, val, SelectedColor.B);
        }
        if (bv)
        {
            SelectedColor = Color.FromArgb(SelectedColor.R, SelectedColor.G, val);
        }

        // Rewriting the box raises TextChanged again, which the guard set at the top ignores.
        if (box_in.Text != "")
            box_in.Text = val.ToString();

        setRGBSliders();
        setBrightnessSlider();
        setLabels();
        updatingControls = false;
    }

    /// <summary>
    /// Handlers are detached first; the finally block disposes the form even if that throws, and
    /// releases the reduced font only after the controls that used it are gone.
    /// </summary>
    protected override void Dispose(bool alsoManaged)
    {
    	if (alsoManaged)
    	{
    		// Run clean-up code for managed resources.
            try
            {
                cleanup_handlers();
            }
            finally
            {
                base.Dispose(true);
                small_font?.Dispose();
            }
    	}
        else
        {
            base.Dispose(false);
        }
    }
}

/// <summary>
/// A dialog showing caption, a label and a multiline text box filling most of the w by h form; with
/// show_only the box is read-only with a Close button, otherwise editable with OK and Cancel, and
/// the caller reads the text through ResultText.
/// </summary>
internal class InputTextBoxDialog : AppFormBase
{
    AppTextBox textBox;

    public InputTextBoxDialog(string caption, string label_txt, string text_box_txt, Point form_pos, bool show_only, int w, int h)
        : base(caption)
    {
        try
        {
            // Layout is based on the application font's height, not the form's own font.
            int fh = GCM.app_font.Height;
            int margin = (int)Math.Round(fh * 0.5, MidpointRounding.AwayFromZero);

            Size = new Size(w, h);
            this.Location = form_pos;

            int ypos = TitleBarHeight + margin;

            AppLabel label = new AppLabel(this, label_txt, fh, ypos, GCM.panel_text_color);

            // The text box fills what is left below the label after 3fh + 8 px for the buttons; h
            // 400, label bottom 60 and fh 20 give 400 − 128 = 272.
            int extra_x = -8 - fh * 3 - label.Bottom;
            int textBoxHeight = this.Height + extra_x;

            textBox = new AppTextBox(this, text_box_txt, fh, label.Bottom + margin, w - fh * 2 - 5, textBoxHeight);
            textBox.Multiline = true;
            textBox.WordWrap = true;
            textBox.SelectionStart = 0;
            textBox.SelectionLength = 0;
            textBox.ReadOnly = show_only;
            // When editable, Enter inserts a new line; when read-only, Enter reaches the
            // AcceptButton and closes the dialog.
            textBox.AcceptsReturn = show_only ? false : true;

            // The buttons go below the text box's borderPnl.
            ypos = textBox.borderPnl.Bottom + margin;

            if(show_only)
            {
                AppButton closeButton = new AppButton(this, "Close", fh, ypos);
                // Close reports Cancel, so a caller can't tell it apart from cancelling.
                closeButton.DialogResult = DialogResult.Cancel;
                this.AcceptButton = closeButton;
            }
            else
            {
                AppButton okButton = new AppButton(this, "OK", fh, ypos);
                okButton.DialogResult = DialogResult.OK;

                int xpos = okButton.Right + fh;
                AppButton cancelButton = new AppButton(this, "Cancel", xpos, ypos);
                cancelButton.DialogResult = DialogResult.Cancel;

                AcceptButton = okButton;
                CancelButton = cancelButton;
            }
            
            // Show it on the screen
            Module1.place_form(this, form_pos, fh);
        }
        catch
        {
            base.Dispose(true);
            throw;
        }
    }

    /// <summary>
    /// Returns the text box's current contents, edited or as passed in.
    /// </summary>
    public string ResultText
    {
        get 
        { 
            string str_result = textBox.Text;
            GC.KeepAlive(this);
            return str_result; 
        }
    }
}
