/*
 * Provides an appearance dialog where the user picks colors for node boxes and their text, for
 * normal and selected panels, and for buttons. apply_colors reads the color fields of GCM and
 * pushes them onto every preview panel, label and button, including the grouped arrays. get_color
 * opens a color picker for one control and, on OK, writes the choice to three places: the control,
 * a GCM color passed by reference, and an RGB entry in the project settings through
 * Module1.set_rgb. Dispose runs dispose_managed before the base cleanup.
 */
using System;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

internal unsafe partial class InputAppearance : AppFormBase
{
	/// <summary>
	/// Set to true by get_color whenever the picker is confirmed, even if the confirmed color
	/// equals the old one.
	/// </summary>
	private bool color_changed;

	private AppPanel prjPanel;

	private AppPanel usyPanel;

	private AppPanel manPanel;

	private AppPanel dprPanel;

	private AppPanel reqPanel;

	private AppPanel argPanel;

	private AppPanel evdPanel;

	private AppPanel parPanel;

	private AppPanel opt_invPanel;

	private AppPanel opt_valPanel;

	private AppPanel opt_optPanel;

	private AppPanel pnlPanel;

	private AppPanel selPnlPanel;

	/// <summary>
	/// apply_colors gives every element the panel text color as its ForeColor.
	/// </summary>
	private Panel[] obj_panels;

	private AppPanel prjBorderPanel;

	private AppPanel usyBorderPanel;

	private AppPanel manBorderPanel;

	private AppPanel dprBorderPanel;

	private AppPanel reqBorderPanel;

	private AppPanel argBorderPanel;

	private AppPanel evdBorderPanel;

	private AppPanel parBorderPanel;

	private AppPanel opt_invBorderPanel;

	private AppPanel opt_valBorderPanel;

	private AppPanel opt_optBorderPanel;

	private AppPanel pnlBorderPanel;

	private AppPanel selPnlBorderPanel;

	/// <summary>
	/// apply_colors casts each element to AppPanel, so any element of another Panel type throws
	/// InvalidCastException there.
	/// </summary>
	private Panel[] bor_panels;

	private AppLabel prjLabel;

	private AppLabel usyLabel;

	private AppLabel manLabel;

	private AppLabel dprLabel;

	private AppLabel reqLabel;

	private AppLabel argLabel;

	private AppLabel evdLabel;

	private AppLabel parLabel;

	private AppLabel opt_invLabel;

	private AppLabel opt_valLabel;

	private AppLabel opt_optLabel;

	private AppLabel pnlLabel;

	private AppLabel selPnlLabel;

	private Label[] obj_labels;

	private AppButton prjModifyColorButton;

	private AppButton usyModifyColorButton;

	private AppButton manModifyColorButton;

	private AppButton dprModifyColorButton;

	private AppButton reqModifyColorButton;

	private AppButton argModifyColorButton;

	private AppButton evdModifyColorButton;

	private AppButton parModifyColorButton;

	private AppButton opt_invModifyColorButton;

	private AppButton opt_valModifyColorButton;

	private AppButton opt_optModifyColorButton;

	private AppButton pnlModifyColorButton;

	private AppButton selPnlModifyColorButton;

	/// <summary>
	/// Every element must be an AppButton, because apply_colors casts each one before setting its
	/// border color.
	/// </summary>
	private Button[] col_buttons;

	private AppButton prjModifyTxtColorButton;

	private AppButton usyModifyTxtColorButton;

	private AppButton manModifyTxtColorButton;

	private AppButton dprModifyTxtColorButton;

	private AppButton reqModifyTxtColorButton;

	private AppButton argModifyTxtColorButton;

	private AppButton evdModifyTxtColorButton;

	private AppButton parModifyTxtColorButton;

	private AppButton opt_invModifyTxtColorButton;

	private AppButton opt_valModifyTxtColorButton;

	private AppButton opt_optModifyTxtColorButton;

	private AppButton pnlModifyTxtColorButton;

	private AppButton selPnlModifyTxtColorButton;

	/// <summary>
	/// Same rule as col_buttons: every element is cast to AppButton in apply_colors.
	/// </summary>
	private Button[] txt_col_buttons;

	private AppLabel PredefScemesLbl;

	private AppButton buttonColorButton;

	private AppButton btnBorderColorButton;

	private AppButton boxConnectColorButton;

	private AppButton boxBorderColorButton;

	private AppButton allToDefaultButton;

	private AppButton allToDarkButton;

	private AppButton allToWhiteButton;

	private AppButton allToDarkColorsButton;

	private AppButton allToLightColorsButton;

	/// <summary>
	/// Same rule as col_buttons: every element is cast to AppButton in apply_colors.
	/// </summary>
	private Button[] bottom_buttons;

	private AppButton cancelButton;

	private AppButton applyButton;

	private ProjectSettings* gs_old;

	private EventHandler prjModifyColorButton_eh;

	private EventHandler usyModifyColorButton_eh;

	private EventHandler manModifyColorButton_eh;

	private EventHandler dprModifyColorButton_eh;

	private EventHandler reqModifyColorButton_eh;

	private EventHandler argModifyColorButton_eh;

	private EventHandler evdModifyColorButton_eh;

	private EventHandler parModifyColorButton_eh;

	private EventHandler opt_invModifyColorButton_eh;

	private EventHandler opt_valModifyColorButton_eh;

	private EventHandler opt_optModifyColorButton_eh;

	private EventHandler prjModifyTxtColorButton_eh;

	private EventHandler usyModifyTxtColorButton_eh;

	private EventHandler manModifyTxtColorButton_eh;

	private EventHandler dprModifyTxtColorButton_eh;

	private EventHandler reqModifyTxtColorButton_eh;

	private EventHandler argModifyTxtColorButton_eh;

	private EventHandler evdModifyTxtColorButton_eh;

	private EventHandler parModifyTxtColorButton_eh;

	private EventHandler opt_invModifyTxtColorButton_eh;

	private EventHandler opt_valModifyTxtColorButton_eh;

	private EventHandler opt_optModifyTxtColorButton_eh;

	private EventHandler pnlModifyColorButton_eh;

	private EventHandler selPnlModifyColorButton_eh;

	private EventHandler pnlModifyTxtColorButton_eh;

	private EventHandler selPnlModifyTxtColorButton_eh;

	private EventHandler btnBorderColorButton_eh;

	private EventHandler buttonColorButton_eh;

	private EventHandler boxConnectColorButton_eh;

	private EventHandler boxBorderColorButton_eh;

	private EventHandler allToDarkButton_eh;

	private EventHandler allToDefaultButton_eh;

	private EventHandler allToWhiteButton_eh;

	private EventHandler allToDarkColorsButton_eh;

	private EventHandler allToLightColorsButton_eh;

	private EventHandler cancelButton_eh;

	private EventHandler applyButton_eh;

	/// <summary>
	/// Copies the current GCM colors onto every control on the form, so it must run again after GCM
	/// changes for the previews to match.
	/// </summary>
	private void apply_colors()
	{
	    BackColor = GCM.panel_color;
	    set_tb_color();
	    prjPanel.BackColor = GCM.box_color_prj;
	    usyPanel.BackColor = GCM.box_color_usy;
	    manPanel.BackColor = GCM.box_color_man;
	    dprPanel.BackColor = GCM.box_color_dpr;
	    reqPanel.BackColor = GCM.box_color_req;
	    argPanel.BackColor = GCM.box_color_arg;
	    evdPanel.BackColor = GCM.box_color_evd;
	    parPanel.BackColor = GCM.box_color_par;
	    opt_invPanel.BackColor = GCM.box_color_opt_inv;
	    opt_valPanel.BackColor = GCM.box_color_opt_val;
	    opt_optPanel.BackColor = GCM.box_color_opt_opt;
	    pnlPanel.BackColor = GCM.panel_color;
	    selPnlPanel.BackColor = GCM.panel_color_sel;
	    prjLabel.ForeColor = GCM.txt_color_prj;
	    usyLabel.ForeColor = GCM.txt_color_usy;
	    manLabel.ForeColor = GCM.txt_color_man;
	    dprLabel.ForeColor = GCM.txt_color_dpr;
	    reqLabel.ForeColor = GCM.txt_color_req;
	    argLabel.ForeColor = GCM.txt_color_arg;
	    evdLabel.ForeColor = GCM.txt_color_evd;
	    parLabel.ForeColor = GCM.txt_color_par;
	    opt_invLabel.ForeColor = GCM.txt_color_opt_inv;
	    opt_valLabel.ForeColor = GCM.txt_color_opt_val;
	    opt_optLabel.ForeColor = GCM.txt_color_opt_opt;
	    pnlLabel.ForeColor = GCM.panel_text_color;
	    selPnlLabel.ForeColor = GCM.panel_text_color_sel;
	    PredefScemesLbl.ForeColor = GCM.panel_text_color;
	    foreach (Panel panel in obj_panels)
	    {
	        panel.ForeColor = GCM.panel_text_color;
	    }
	    // All border panels first get the common box border color; the two assignments after the
	    // loop then replace it for the plain and selected panel borders.
	    foreach (AppPanel panel in bor_panels)
	    {
	        panel.BackColor = GCM.box_border_color;
	    }
	    // These assignments must follow the loop, or box_border_color would win; they make these
	    // two borders take the same fill as their panels.
	    pnlBorderPanel.BackColor = GCM.panel_color;
	    selPnlBorderPanel.BackColor = GCM.panel_color_sel;
	    // The three button loops set the same three properties, so colour, text and border colours
	    // are uniform across all grouped buttons.
	    foreach (Button col_button in col_buttons)
	    {
	        AppButton appButton = (AppButton)col_button;
	        appButton.ForeColor = GCM.panel_text_color;
	        appButton.BorderColor = GCM.btn_border_color;
	        appButton.BackColor = GCM.button_color;
	    }
	    foreach (Button txt_col_button in txt_col_buttons)
	    {
	        AppButton appButton = (AppButton)txt_col_button;
	        appButton.ForeColor = GCM.panel_text_color;
	        appButton.BorderColor = GCM.btn_border_color;
	        appButton.BackColor = GCM.button_color;
	    }
	    foreach (Button button in bottom_buttons)
	    {
	        AppButton appButton = (AppButton)button;
	        appButton.ForeColor = GCM.panel_text_color;
	        appButton.BorderColor = GCM.btn_border_color;
	        appButton.BackColor = GCM.button_color;
	    }
	}

	/// <summary>
	/// ctrl_in is the preview control, back_color chooses BackColor or ForeColor, global_col is the
	/// GCM field to update, and prj_sett_col is the matching RGB entry in the project settings.
	/// </summary>
	private void get_color(Control ctrl_in, Button loc_button, bool back_color, ref Color global_col, RGB_Color* prj_sett_col)
	{
	    // Location is relative to the button's parent, but it is converted with the form's own
	    // client origin, so it matches the button's screen position only when the button sits
	    // directly on the form.
	    Point location = PointToScreen(loc_button.Location);
	    Color color;
	    // The picker opens with the property it is about to edit, so a back-color pick starts from
	    // BackColor and a text pick from ForeColor.
	    if (back_color)
	    {
	        color = ctrl_in.BackColor;
	    }
	    else
	    {
	        color = ctrl_in.ForeColor;
	    }
	    ShowColorPicker showColorPicker = null;
	    try
	    {
	        showColorPicker = new ShowColorPicker(color, location);
	        // Any result other than OK changes nothing: the control, global_col, the settings
	        // entry and color_changed all keep their values.
	        if (showColorPicker.ShowDialog() == DialogResult.OK)
	        {
	            color_changed = true;
	            if (back_color)
	            {
	                ctrl_in.BackColor = showColorPicker.SelectedColor;
	            }
	            else
	            {
	                ctrl_in.ForeColor = showColorPicker.SelectedColor;
	            }
	            // global_col is a ref parameter, so this writes straight into the caller's GCM
	            // field.
	            global_col = showColorPicker.SelectedColor;
	            // Only R, G and B are passed on, so alpha is dropped; picking Color.FromArgb(128,
	            // 10, 20, 30) stores 10, 20, 30.
	            Module1.set_rgb(prj_sett_col, global_col.R, global_col.G, global_col.B);
	        }
	    }
	    finally
	    {
	        // Runs even if ShowDialog throws; the null check covers the constructor throwing
	        // before the variable is assigned.
	        showColorPicker?.Dispose();
	    }
	}

	/// <summary>
	/// Closes the form; it does not itself restore values that get_color already wrote into GCM or
	/// the project settings.
	/// </summary>
	private void cancelButton_Click(object sender, EventArgs e)
	{
	    Close();
	}

	[HandleProcessCorruptedStateExceptions]
	protected override void Dispose(bool disposing)
	{
	    // On the finalizer path (disposing false), dispose_managed is skipped and only the base
	    // cleanup runs.
	    if (disposing)
	    {
	        try
	        {
	            // Managed cleanup runs first; the finally makes sure base.Dispose(true) still runs
	            // if dispose_managed throws.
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
	}
}
