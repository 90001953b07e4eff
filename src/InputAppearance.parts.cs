using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

// The Appearance window (View menu). Colour changes go to GCM at once (and are shown in the
// samples); Apply stores them in the project's settings and recolours the program, Cancel (or closing
// without Apply) restores the settings taken when the window opened (gs_old).
internal unsafe partial class InputAppearance
{
	// working copy the colour buttons write to (get_color's prj_sett_col)
	private ProjectSettings* settings_copy;

	/// <summary>
	/// Set by Apply just before Close, so that restore_old, which runs on closing, keeps the new
	/// colours instead of putting the old ones back.
	/// </summary>
	private bool applied;

	/// <summary>
	/// restore_old is called both from OnFormClosed and from dispose_managed; this flag makes the
	/// second call do nothing.
	/// </summary>
	private bool restored;

	public InputAppearance(Point location)
		: base("Appearance")
	{
		// Both blocks are unmanaged and are freed only in dispose_managed, which also sets the
		// pointers to null so that a second call is harmless.
		gs_old = (ProjectSettings*)Marshal.AllocHGlobal(sizeof(ProjectSettings));
		settings_copy = (ProjectSettings*)Marshal.AllocHGlobal(sizeof(ProjectSettings));
		// Without a main form or project, the colours GCM holds now become the ones restored on
		// Cancel.
		ModelProject prj = GCM.mf == null ? null : Module1.get_project(GCM.mf.rp_ptr);
		// A released project has null settings, so it is treated like having no project.
		if (prj != null && prj.settings != null)
		{
			*gs_old = *prj.settings;
		}
		else
		{
			*gs_old = Module1.settings_from_gcm();
		}
		*settings_copy = *gs_old;

		this.Font = GCM.app_font;
		// All sizes follow the font height. With fh = 16: margin 16, row_h 32, sample_w 176, btn_w
		// 112.
		int fh = GCM.app_font.Height;
		int margin = fh;
		int row_h = fh * 2;
		int sample_w = fh * 11;
		int btn_w = fh * 7;
		// At least 1, so the border panel shows as a frame even when the box border thickness is
		// 0.
		int bt = Math.Max(1, GCM.box_border_thickness);
		int y = TitleBarHeight + margin;

		// This is the row order of the window. Index i of bp, op, lb, cb and tb is the same row,
		// and the assignments below depend on that. set_scheme uses a different box order.
		string[] names = { "Project", "User Story", "Mandate", "Design Problem", "Requirement", "Argument",
			"Evidence", "Parameter", "Invalid Option", "Valid Option", "Option", "Panel", "Selected Panel" };
		AppPanel[] bp = new AppPanel[names.Length];
		AppPanel[] op = new AppPanel[names.Length];
		AppLabel[] lb = new AppLabel[names.Length];
		AppButton[] cb = new AppButton[names.Length];
		AppButton[] tb = new AppButton[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			// Each row is 4 px shorter than row_h, which leaves a gap between the rows.
			bp[i] = new AppPanel(this, margin, y, sample_w, row_h - 4, GCM.box_border_color);
			// The inner panel is inset by bt on every side, so the outer panel's colour shows as a
			// bt-wide frame.
			op[i] = new AppPanel(bp[i], bt, bt, sample_w - 2 * bt, row_h - 4 - 2 * bt, GCM.panel_color);
			// Centres the label vertically, and never places it above the top. With fh = 16 and bt
			// = 1 the inner height is 26 and the label sits at y = 5.
			lb[i] = new AppLabel(op[i], names[i], GCM.app_font, fh / 2, Math.Max(0, (row_h - 4 - 2 * bt - fh) / 2), GCM.panel_text_color);
			// The colour button starts one margin right of the sample. The text-colour button
			// starts half a margin after that.
			cb[i] = new AppButton(this, "Color...", GCM.app_font, bp[i].Right + margin, y, btn_w, row_h - 4);
			tb[i] = new AppButton(this, "Text Color...", GCM.app_font, cb[i].Right + margin / 2, y, btn_w, row_h - 4);
			y += row_h;
		}
		prjBorderPanel = bp[0]; prjPanel = op[0]; prjLabel = lb[0]; prjModifyColorButton = cb[0]; prjModifyTxtColorButton = tb[0];
		usyBorderPanel = bp[1]; usyPanel = op[1]; usyLabel = lb[1]; usyModifyColorButton = cb[1]; usyModifyTxtColorButton = tb[1];
		manBorderPanel = bp[2]; manPanel = op[2]; manLabel = lb[2]; manModifyColorButton = cb[2]; manModifyTxtColorButton = tb[2];
		dprBorderPanel = bp[3]; dprPanel = op[3]; dprLabel = lb[3]; dprModifyColorButton = cb[3]; dprModifyTxtColorButton = tb[3];
		reqBorderPanel = bp[4]; reqPanel = op[4]; reqLabel = lb[4]; reqModifyColorButton = cb[4]; reqModifyTxtColorButton = tb[4];
		argBorderPanel = bp[5]; argPanel = op[5]; argLabel = lb[5]; argModifyColorButton = cb[5]; argModifyTxtColorButton = tb[5];
		evdBorderPanel = bp[6]; evdPanel = op[6]; evdLabel = lb[6]; evdModifyColorButton = cb[6]; evdModifyTxtColorButton = tb[6];
		parBorderPanel = bp[7]; parPanel = op[7]; parLabel = lb[7]; parModifyColorButton = cb[7]; parModifyTxtColorButton = tb[7];
		opt_invBorderPanel = bp[8]; opt_invPanel = op[8]; opt_invLabel = lb[8]; opt_invModifyColorButton = cb[8]; opt_invModifyTxtColorButton = tb[8];
		opt_valBorderPanel = bp[9]; opt_valPanel = op[9]; opt_valLabel = lb[9]; opt_valModifyColorButton = cb[9]; opt_valModifyTxtColorButton = tb[9];
		opt_optBorderPanel = bp[10]; opt_optPanel = op[10]; opt_optLabel = lb[10]; opt_optModifyColorButton = cb[10]; opt_optModifyTxtColorButton = tb[10];
		pnlBorderPanel = bp[11]; pnlPanel = op[11]; pnlLabel = lb[11]; pnlModifyColorButton = cb[11]; pnlModifyTxtColorButton = tb[11];
		selPnlBorderPanel = bp[12]; selPnlPanel = op[12]; selPnlLabel = lb[12]; selPnlModifyColorButton = cb[12]; selPnlModifyTxtColorButton = tb[12];
		obj_panels = op;
		bor_panels = bp;
		obj_labels = lb;
		col_buttons = cb;
		txt_col_buttons = tb;

		// program-wide colours
		y += margin / 2;
		// Spans both row buttons and the gap between them, so these buttons end at the right edge
		// of the Text Color column.
		int wide = btn_w * 2 + margin / 2;
		// This is the left edge of the Color... column, the same x the row buttons use.
		int x2 = margin + sample_w + margin;
		buttonColorButton = new AppButton(this, "Button Color...", GCM.app_font, margin, y, sample_w, row_h - 4);
		btnBorderColorButton = new AppButton(this, "Button Border Color...", GCM.app_font, x2, y, wide, row_h - 4);
		y += row_h;
		boxConnectColorButton = new AppButton(this, "Connect Color...", GCM.app_font, margin, y, sample_w, row_h - 4);
		boxBorderColorButton = new AppButton(this, "Box Border Color...", GCM.app_font, x2, y, wide, row_h - 4);
		y += row_h + margin / 2;

		// predefined schemes
		PredefScemesLbl = new AppLabel(this, "Predefined schemes:", GCM.app_font, margin, y, GCM.panel_text_color);
		y += fh + margin / 2;
		// Five buttons with four gaps of margin/2 fill the space from margin to x2 + wide. With fh
		// = 16 that gives (440 - 16 - 32) / 5 = 78. Integer division can leave the last button up
		// to 4 px short of the right edge.
		int sw = (x2 + wide - margin - 4 * (margin / 2)) / 5;
		allToDefaultButton = new AppButton(this, "Default", GCM.app_font, margin, y, sw, row_h - 4);
		allToDarkButton = new AppButton(this, "Dark", GCM.app_font, allToDefaultButton.Right + margin / 2, y, sw, row_h - 4);
		allToWhiteButton = new AppButton(this, "White", GCM.app_font, allToDarkButton.Right + margin / 2, y, sw, row_h - 4);
		allToDarkColorsButton = new AppButton(this, "Dark Colors", GCM.app_font, allToWhiteButton.Right + margin / 2, y, sw, row_h - 4);
		allToLightColorsButton = new AppButton(this, "Light Colors", GCM.app_font, allToDarkColorsButton.Right + margin / 2, y, sw, row_h - 4);
		y += row_h + margin;

		// The right edge shared by the widest rows and by the Apply button.
		int right = x2 + wide;
		applyButton = new AppButton(this, "Apply", GCM.app_font, right - btn_w, y, btn_w, row_h - 4);
		// Cancel sits left of Apply, half a margin away.
		cancelButton = new AppButton(this, "Cancel", GCM.app_font, applyButton.Left - margin / 2 - btn_w, y, btn_w, row_h - 4);
		bottom_buttons = new Button[] { buttonColorButton, btnBorderColorButton, boxConnectColorButton, boxBorderColorButton,
			allToDefaultButton, allToDarkButton, allToWhiteButton, allToDarkColorsButton, allToLightColorsButton,
			cancelButton, applyButton };

		// Leaves one margin to the right of the widest row and one below the Apply/Cancel row.
		this.ClientSize = new Size(right + margin, applyButton.Bottom + margin);

		attach_handlers();
		apply_colors();
		Module1.place_form(this, location, 10);
		this.TopMost = true;
		Show();
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Every delegate is kept in a field so that dispose_managed can detach it and clear the field.
	/// A button added here needs a matching removal there.
	/// </summary>
	private void attach_handlers()
	{
		prjModifyColorButton_eh = new EventHandler(prjModifyColorButton_Click); prjModifyColorButton.Click += prjModifyColorButton_eh;
		usyModifyColorButton_eh = new EventHandler(usyModifyColorButton_Click); usyModifyColorButton.Click += usyModifyColorButton_eh;
		manModifyColorButton_eh = new EventHandler(manModifyColorButton_Click); manModifyColorButton.Click += manModifyColorButton_eh;
		dprModifyColorButton_eh = new EventHandler(dprModifyColorButton_Click); dprModifyColorButton.Click += dprModifyColorButton_eh;
		reqModifyColorButton_eh = new EventHandler(reqModifyColorButton_Click); reqModifyColorButton.Click += reqModifyColorButton_eh;
		argModifyColorButton_eh = new EventHandler(argModifyColorButton_Click); argModifyColorButton.Click += argModifyColorButton_eh;
		evdModifyColorButton_eh = new EventHandler(evdModifyColorButton_Click); evdModifyColorButton.Click += evdModifyColorButton_eh;
		parModifyColorButton_eh = new EventHandler(parModifyColorButton_Click); parModifyColorButton.Click += parModifyColorButton_eh;
		opt_invModifyColorButton_eh = new EventHandler(opt_invModifyColorButton_Click); opt_invModifyColorButton.Click += opt_invModifyColorButton_eh;
		opt_valModifyColorButton_eh = new EventHandler(opt_valModifyColorButton_Click); opt_valModifyColorButton.Click += opt_valModifyColorButton_eh;
		opt_optModifyColorButton_eh = new EventHandler(opt_optModifyColorButton_Click); opt_optModifyColorButton.Click += opt_optModifyColorButton_eh;
		prjModifyTxtColorButton_eh = new EventHandler(prjModifyTxtColorButton_Click); prjModifyTxtColorButton.Click += prjModifyTxtColorButton_eh;
		usyModifyTxtColorButton_eh = new EventHandler(usyModifyTxtColorButton_Click); usyModifyTxtColorButton.Click += usyModifyTxtColorButton_eh;
		manModifyTxtColorButton_eh = new EventHandler(manModifyTxtColorButton_Click); manModifyTxtColorButton.Click += manModifyTxtColorButton_eh;
		dprModifyTxtColorButton_eh = new EventHandler(dprModifyTxtColorButton_Click); dprModifyTxtColorButton.Click += dprModifyTxtColorButton_eh;
		reqModifyTxtColorButton_eh = new EventHandler(reqModifyTxtColorButton_Click); reqModifyTxtColorButton.Click += reqModifyTxtColorButton_eh;
		argModifyTxtColorButton_eh = new EventHandler(argModifyTxtColorButton_Click); argModifyTxtColorButton.Click += argModifyTxtColorButton_eh;
		evdModifyTxtColorButton_eh = new EventHandler(evdModifyTxtColorButton_Click); evdModifyTxtColorButton.Click += evdModifyTxtColorButton_eh;
		parModifyTxtColorButton_eh = new EventHandler(parModifyTxtColorButton_Click); parModifyTxtColorButton.Click += parModifyTxtColorButton_eh;
		opt_invModifyTxtColorButton_eh = new EventHandler(opt_invModifyTxtColorButton_Click); opt_invModifyTxtColorButton.Click += opt_invModifyTxtColorButton_eh;
		opt_valModifyTxtColorButton_eh = new EventHandler(opt_valModifyTxtColorButton_Click); opt_valModifyTxtColorButton.Click += opt_valModifyTxtColorButton_eh;
		opt_optModifyTxtColorButton_eh = new EventHandler(opt_optModifyTxtColorButton_Click); opt_optModifyTxtColorButton.Click += opt_optModifyTxtColorButton_eh;
		pnlModifyColorButton_eh = new EventHandler(pnlModifyColorButton_Click); pnlModifyColorButton.Click += pnlModifyColorButton_eh;
		selPnlModifyColorButton_eh = new EventHandler(selPnlModifyColorButton_Click); selPnlModifyColorButton.Click += selPnlModifyColorButton_eh;
		pnlModifyTxtColorButton_eh = new EventHandler(pnlModifyTxtColorButton_Click); pnlModifyTxtColorButton.Click += pnlModifyTxtColorButton_eh;
		selPnlModifyTxtColorButton_eh = new EventHandler(selPnlModifyTxtColorButton_Click); selPnlModifyTxtColorButton.Click += selPnlModifyTxtColorButton_eh;
		btnBorderColorButton_eh = new EventHandler(btnBorderColorButton_Click); btnBorderColorButton.Click += btnBorderColorButton_eh;
		buttonColorButton_eh = new EventHandler(buttonColorButton_Click); buttonColorButton.Click += buttonColorButton_eh;
		boxConnectColorButton_eh = new EventHandler(boxConnectColorButton_Click); boxConnectColorButton.Click += boxConnectColorButton_eh;
		boxBorderColorButton_eh = new EventHandler(boxBorderColorButton_Click); boxBorderColorButton.Click += boxBorderColorButton_eh;
		allToDarkButton_eh = new EventHandler(allToDarkButton_Click); allToDarkButton.Click += allToDarkButton_eh;
		allToDefaultButton_eh = new EventHandler(allToDefaultButton_Click); allToDefaultButton.Click += allToDefaultButton_eh;
		allToWhiteButton_eh = new EventHandler(allToWhiteButton_Click); allToWhiteButton.Click += allToWhiteButton_eh;
		allToDarkColorsButton_eh = new EventHandler(allToDarkColorsButton_Click); allToDarkColorsButton.Click += allToDarkColorsButton_eh;
		allToLightColorsButton_eh = new EventHandler(allToLightColorsButton_Click); allToLightColorsButton.Click += allToLightColorsButton_eh;
		cancelButton_eh = new EventHandler(cancelButton_Click); cancelButton.Click += cancelButton_eh;
		applyButton_eh = new EventHandler(applyButton_Click); applyButton.Click += applyButton_eh;
	}

	// ---- box colours
	private void prjModifyColorButton_Click(object sender, EventArgs e) { get_color(prjPanel, prjModifyColorButton, true, ref GCM.box_color_prj, &settings_copy->box_color_prj); after_color(); }
	/// <summary>
	/// true means the background colour of the sample panel is picked. The GCM field and the
	/// settings_copy field share a name, and settings_from_gcm and settings_to_gcm pair them by
	/// that name.
	/// </summary>
	private void usyModifyColorButton_Click(object sender, EventArgs e) { get_color(usyPanel, usyModifyColorButton, true, ref GCM.box_color_usy, &settings_copy->box_color_usy); after_color(); }
	private void manModifyColorButton_Click(object sender, EventArgs e) { get_color(manPanel, manModifyColorButton, true, ref GCM.box_color_man, &settings_copy->box_color_man); after_color(); }
	private void dprModifyColorButton_Click(object sender, EventArgs e) { get_color(dprPanel, dprModifyColorButton, true, ref GCM.box_color_dpr, &settings_copy->box_color_dpr); after_color(); }
	private void reqModifyColorButton_Click(object sender, EventArgs e) { get_color(reqPanel, reqModifyColorButton, true, ref GCM.box_color_req, &settings_copy->box_color_req); after_color(); }
	private void argModifyColorButton_Click(object sender, EventArgs e) { get_color(argPanel, argModifyColorButton, true, ref GCM.box_color_arg, &settings_copy->box_color_arg); after_color(); }
	private void evdModifyColorButton_Click(object sender, EventArgs e) { get_color(evdPanel, evdModifyColorButton, true, ref GCM.box_color_evd, &settings_copy->box_color_evd); after_color(); }
	private void parModifyColorButton_Click(object sender, EventArgs e) { get_color(parPanel, parModifyColorButton, true, ref GCM.box_color_par, &settings_copy->box_color_par); after_color(); }
	private void opt_invModifyColorButton_Click(object sender, EventArgs e) { get_color(opt_invPanel, opt_invModifyColorButton, true, ref GCM.box_color_opt_inv, &settings_copy->box_color_opt_inv); after_color(); }
	private void opt_valModifyColorButton_Click(object sender, EventArgs e) { get_color(opt_valPanel, opt_valModifyColorButton, true, ref GCM.box_color_opt_val, &settings_copy->box_color_opt_val); after_color(); }
	private void opt_optModifyColorButton_Click(object sender, EventArgs e) { get_color(opt_optPanel, opt_optModifyColorButton, true, ref GCM.box_color_opt_opt, &settings_copy->box_color_opt_opt); after_color(); }
	private void pnlModifyColorButton_Click(object sender, EventArgs e) { get_color(pnlPanel, pnlModifyColorButton, true, ref GCM.panel_color, &settings_copy->panel_color); after_color(); }
	private void selPnlModifyColorButton_Click(object sender, EventArgs e) { get_color(selPnlPanel, selPnlModifyColorButton, true, ref GCM.panel_color_sel, &settings_copy->panel_color_sel); after_color(); }

	// ---- text colours
	private void prjModifyTxtColorButton_Click(object sender, EventArgs e) { get_color(prjLabel, prjModifyTxtColorButton, false, ref GCM.txt_color_prj, &settings_copy->txt_color_prj); after_color(); }
	/// <summary>
	/// false means the text colour of the sample label is picked.
	/// </summary>
	private void usyModifyTxtColorButton_Click(object sender, EventArgs e) { get_color(usyLabel, usyModifyTxtColorButton, false, ref GCM.txt_color_usy, &settings_copy->txt_color_usy); after_color(); }
	private void manModifyTxtColorButton_Click(object sender, EventArgs e) { get_color(manLabel, manModifyTxtColorButton, false, ref GCM.txt_color_man, &settings_copy->txt_color_man); after_color(); }
	private void dprModifyTxtColorButton_Click(object sender, EventArgs e) { get_color(dprLabel, dprModifyTxtColorButton, false, ref GCM.txt_color_dpr, &settings_copy->txt_color_dpr); after_color(); }
	private void reqModifyTxtColorButton_Click(object sender, EventArgs e) { get_color(reqLabel, reqModifyTxtColorButton, false, ref GCM.txt_color_req, &settings_copy->txt_color_req); after_color(); }
	private void argModifyTxtColorButton_Click(object sender, EventArgs e) { get_color(argLabel, argModifyTxtColorButton, false, ref GCM.txt_color_arg, &settings_copy->txt_color_arg); after_color(); }
	private void evdModifyTxtColorButton_Click(object sender, EventArgs e) { get_color(evdLabel, evdModifyTxtColorButton, false, ref GCM.txt_color_evd, &settings_copy->txt_color_evd); after_color(); }
	private void parModifyTxtColorButton_Click(object sender, EventArgs e) { get_color(parLabel, parModifyTxtColorButton, false, ref GCM.txt_color_par, &settings_copy->txt_color_par); after_color(); }
	private void opt_invModifyTxtColorButton_Click(object sender, EventArgs e) { get_color(opt_invLabel, opt_invModifyTxtColorButton, false, ref GCM.txt_color_opt_inv, &settings_copy->txt_color_opt_inv); after_color(); }
	private void opt_valModifyTxtColorButton_Click(object sender, EventArgs e) { get_color(opt_valLabel, opt_valModifyTxtColorButton, false, ref GCM.txt_color_opt_val, &settings_copy->txt_color_opt_val); after_color(); }
	private void opt_optModifyTxtColorButton_Click(object sender, EventArgs e) { get_color(opt_optLabel, opt_optModifyTxtColorButton, false, ref GCM.txt_color_opt_opt, &settings_copy->txt_color_opt_opt); after_color(); }
	private void pnlModifyTxtColorButton_Click(object sender, EventArgs e) { get_color(pnlLabel, pnlModifyTxtColorButton, false, ref GCM.panel_text_color, &settings_copy->panel_text_color); after_color(); }
	private void selPnlModifyTxtColorButton_Click(object sender, EventArgs e) { get_color(selPnlLabel, selPnlModifyTxtColorButton, false, ref GCM.panel_text_color_sel, &settings_copy->panel_text_color_sel); after_color(); }

	// ---- colours that have no sample of their own: a stand-in control carries the old colour to the picker
	private void buttonColorButton_Click(object sender, EventArgs e) { pick_plain(buttonColorButton, ref GCM.button_color, &settings_copy->button_color); }
	private void btnBorderColorButton_Click(object sender, EventArgs e) { pick_plain(btnBorderColorButton, ref GCM.btn_border_color, &settings_copy->btn_border_color); }
	private void boxConnectColorButton_Click(object sender, EventArgs e) { pick_plain(boxConnectColorButton, ref GCM.box_connect_color, &settings_copy->box_connect_color); }
	private void boxBorderColorButton_Click(object sender, EventArgs e) { pick_plain(boxBorderColorButton, ref GCM.box_border_color, &settings_copy->box_border_color); }

	/// <summary>
	/// global_col is passed on by ref, so the picker changes the GCM field itself and not a copy.
	/// </summary>
	private void pick_plain(Button loc_button, ref Color global_col, RGB_Color* prj_sett_col)
	{
		// The control is never added to the window. It only carries the current colour, and using
		// disposes it once the pick is done.
		using (Control stand_in = new Control())
		{
			stand_in.BackColor = global_col;
			get_color(stand_in, loc_button, true, ref global_col, prj_sett_col);
		}
		after_color();
	}

	/// <summary>
	/// Invalidate(true) also repaints every child control, so all sample panels and labels show the
	/// new colours.
	/// </summary>
	private void after_color()
	{
		apply_colors();
		Invalidate(true);
		GC.KeepAlive(this);
	}

	// ---- predefined schemes
	private void allToDefaultButton_Click(object sender, EventArgs e) { set_scheme(0); }
	private void allToDarkButton_Click(object sender, EventArgs e) { set_scheme(1); }
	private void allToWhiteButton_Click(object sender, EventArgs e) { set_scheme(2); }
	private void allToDarkColorsButton_Click(object sender, EventArgs e) { set_scheme(3); }
	private void allToLightColorsButton_Click(object sender, EventArgs e) { set_scheme(4); }

	/// <summary>
	/// This colour is always opaque. Any component outside 0 to 255 makes Color.FromArgb throw.
	/// </summary>
	private static Color c(int r, int g, int b) { return Color.FromArgb(r, g, b); }

	// order of the boxes: prj usy man req dpr opt_opt opt_inv opt_val arg evd par
	private void set_scheme(int scheme)
	{
		// Eleven entries in the order given above. Panel and Selected Panel take their colours
		// from set_frame instead.
		Color[] box;
		Color txt;
		switch (scheme)
		{
			case 1: // dark
				box = new Color[] { c(60, 60, 66), c(60, 60, 66), c(60, 60, 66), c(60, 60, 66), c(60, 60, 66), c(60, 60, 66),
					c(48, 48, 52), c(60, 66, 60), c(60, 60, 66), c(60, 60, 66), c(60, 60, 66) };
				txt = c(230, 230, 230);
				// set_frame's arguments are panel, panel_sel, panel_txt, panel_txt_sel, button,
				// btn_border, box_border and connect.
				set_frame(c(32, 33, 36), c(0, 90, 170), c(230, 230, 230), Color.White, c(50, 52, 58), c(90, 92, 100), c(150, 150, 160), c(170, 170, 180));
				break;
			case 2: // white
				box = new Color[] { Color.White, Color.White, Color.White, Color.White, Color.White, Color.White,
					Color.White, Color.White, Color.White, Color.White, Color.White };
				txt = Color.Black;
				set_frame(Color.White, c(0, 120, 215), Color.Black, Color.White, c(245, 245, 245), c(160, 160, 160), c(60, 60, 60), c(60, 60, 60));
				break;
			case 3: // dark colours
				box = new Color[] { c(150, 90, 20), c(140, 125, 20), c(95, 60, 150), c(30, 90, 160), c(160, 40, 40), c(30, 120, 50),
					c(90, 90, 90), c(20, 140, 70), c(150, 50, 130), c(20, 120, 130), c(120, 120, 40) };
				txt = Color.White;
				set_frame(c(32, 33, 36), c(0, 90, 170), c(230, 230, 230), Color.White, c(50, 52, 58), c(90, 92, 100), c(200, 200, 210), c(190, 190, 200));
				break;
			case 4: // light colours
				box = new Color[] { c(255, 245, 230), c(255, 253, 230), c(245, 238, 253), c(235, 245, 255), c(255, 235, 235), c(235, 252, 238),
					c(242, 242, 242), c(215, 248, 225), c(253, 240, 250), c(235, 250, 250), c(250, 250, 235) };
				txt = c(40, 40, 40);
				set_frame(Color.White, c(0, 120, 215), c(20, 20, 20), Color.White, c(240, 240, 244), c(180, 180, 190), c(130, 130, 140), c(110, 110, 120));
				break;
			default:
				box = new Color[] { c(255, 236, 200), c(255, 250, 205), c(230, 215, 250), c(205, 230, 255), c(255, 210, 210), c(210, 245, 215),
					c(225, 225, 225), c(175, 235, 190), c(250, 225, 245), c(215, 245, 245), c(240, 240, 210) };
				txt = c(20, 20, 20);
				set_frame(c(250, 250, 250), c(0, 120, 215), c(20, 20, 20), Color.White, c(232, 232, 236), c(160, 160, 170), c(90, 90, 100), c(70, 70, 80));
				break;
		}
		// The indexes follow the scheme order, not the row order: box[3] is the requirement and
		// box[4] the design problem.
		GCM.box_color_prj = box[0]; GCM.box_color_usy = box[1]; GCM.box_color_man = box[2]; GCM.box_color_req = box[3];
		GCM.box_color_dpr = box[4]; GCM.box_color_opt_opt = box[5]; GCM.box_color_opt_inv = box[6]; GCM.box_color_opt_val = box[7];
		GCM.box_color_arg = box[8]; GCM.box_color_evd = box[9]; GCM.box_color_par = box[10];
		// Every box kind gets the same text colour. Panel text colours come from set_frame.
		GCM.txt_color_prj = GCM.txt_color_usy = GCM.txt_color_man = GCM.txt_color_req = GCM.txt_color_dpr = txt;
		GCM.txt_color_opt_opt = GCM.txt_color_opt_inv = GCM.txt_color_opt_val = GCM.txt_color_arg = txt;
		GCM.txt_color_evd = GCM.txt_color_par = txt;
		// This runs after every GCM field is set, so the working copy holds the whole scheme.
		sync_settings_copy();
		// Lets restore_old redraw the main form if the window closes without Apply.
		color_changed = true;
		after_color();
	}

	private static void set_frame(Color panel, Color panel_sel, Color panel_txt, Color panel_txt_sel, Color button, Color btn_border, Color box_border, Color connect)
	{
		GCM.panel_color = panel;
		GCM.panel_color_sel = panel_sel;
		GCM.panel_text_color = panel_txt;
		GCM.panel_text_color_sel = panel_txt_sel;
		GCM.button_color = button;
		GCM.btn_border_color = btn_border;
		GCM.box_border_color = box_border;
		GCM.box_connect_color = connect;
	}

	/// <summary>
	/// settings_from_gcm fills only the colour fields and leaves base_font_size and zoom_lvl at 0.
	/// These two are therefore carried over from the old copy.
	/// </summary>
	private void sync_settings_copy()
	{
		ProjectSettings s = Module1.settings_from_gcm();
		s.base_font_size = settings_copy->base_font_size;
		s.zoom_lvl = settings_copy->zoom_lvl;
		*settings_copy = s;
	}

	// ---- Apply: the colours become the project's settings and the program's
	private void applyButton_Click(object sender, EventArgs e)
	{
		ModelProject prj = GCM.mf == null ? null : Module1.get_project(GCM.mf.rp_ptr);
		if (prj != null && prj.settings != null)
		{
			// The stored font size and zoom are kept, because settings_from_gcm leaves them at 0.
			ProjectSettings s = Module1.settings_from_gcm();
			s.base_font_size = prj.settings->base_font_size;
			s.zoom_lvl = prj.settings->zoom_lvl;
			*prj.settings = s;
			// project_to_xml writes the settings, so this memento holds the new colours.
			Module1.save_memento((MementoMixin*)prj.ptr, (Node*)prj.ptr);
		}
		// This must be set before Close, because Close runs OnFormClosed and restore_old.
		applied = true;
		// Without a main form, the colours stay in GCM and nothing is redrawn.
		if (GCM.mf != null)
		{
			GCM.mf.set_colors();
			GCM.mf.populate_mainPanel(true);
			GCM.mf.set_saved(false);
		}
		Close();
		GC.KeepAlive(this);
	}

	// closing without Apply (Cancel, the title bar's close) restores the colours of the opening
	protected override void OnFormClosed(FormClosedEventArgs e)
	{
		// The old colours are back in GCM before the FormClosed event is raised.
		restore_old();
		base.OnFormClosed(e);
	}

	private void restore_old()
	{
		// After Apply nothing is restored. After the first restore, or once gs_old has been freed,
		// there is nothing left to do.
		if (applied || restored || gs_old == null)
		{
			return;
		}
		restored = true;
		// Only the colour fields go back to GCM; font size and zoom are not touched.
		Module1.settings_to_gcm(*gs_old);
		// The main form may already be disposed when this window closes at shutdown.
		if (color_changed && GCM.mf != null && !GCM.mf.IsDisposed)
		{
			GCM.mf.set_colors();
			GCM.mf.populate_mainPanel(true);
		}
	}

	private void dispose_managed()
	{
		// This must run before gs_old is freed, because it reads *gs_old.
		restore_old();
		if (gs_old != null)
		{
			Marshal.FreeHGlobal((IntPtr)gs_old);
			gs_old = null;
		}
		if (settings_copy != null)
		{
			Marshal.FreeHGlobal((IntPtr)settings_copy);
			settings_copy = null;
		}
		// One removal for each handler attached in attach_handlers.
		Module1.remove_click_handler(prjModifyColorButton, prjModifyColorButton_eh); prjModifyColorButton_eh = null;
		Module1.remove_click_handler(usyModifyColorButton, usyModifyColorButton_eh); usyModifyColorButton_eh = null;
		Module1.remove_click_handler(manModifyColorButton, manModifyColorButton_eh); manModifyColorButton_eh = null;
		Module1.remove_click_handler(dprModifyColorButton, dprModifyColorButton_eh); dprModifyColorButton_eh = null;
		Module1.remove_click_handler(reqModifyColorButton, reqModifyColorButton_eh); reqModifyColorButton_eh = null;
		Module1.remove_click_handler(argModifyColorButton, argModifyColorButton_eh); argModifyColorButton_eh = null;
		Module1.remove_click_handler(evdModifyColorButton, evdModifyColorButton_eh); evdModifyColorButton_eh = null;
		Module1.remove_click_handler(parModifyColorButton, parModifyColorButton_eh); parModifyColorButton_eh = null;
		Module1.remove_click_handler(opt_invModifyColorButton, opt_invModifyColorButton_eh); opt_invModifyColorButton_eh = null;
		Module1.remove_click_handler(opt_valModifyColorButton, opt_valModifyColorButton_eh); opt_valModifyColorButton_eh = null;
		Module1.remove_click_handler(opt_optModifyColorButton, opt_optModifyColorButton_eh); opt_optModifyColorButton_eh = null;
		Module1.remove_click_handler(prjModifyTxtColorButton, prjModifyTxtColorButton_eh); prjModifyTxtColorButton_eh = null;
		Module1.remove_click_handler(usyModifyTxtColorButton, usyModifyTxtColorButton_eh); usyModifyTxtColorButton_eh = null;
		Module1.remove_click_handler(manModifyTxtColorButton, manModifyTxtColorButton_eh); manModifyTxtColorButton_eh = null;
		Module1.remove_click_handler(dprModifyTxtColorButton, dprModifyTxtColorButton_eh); dprModifyTxtColorButton_eh = null;
		Module1.remove_click_handler(reqModifyTxtColorButton, reqModifyTxtColorButton_eh); reqModifyTxtColorButton_eh = null;
		Module1.remove_click_handler(argModifyTxtColorButton, argModifyTxtColorButton_eh); argModifyTxtColorButton_eh = null;
		Module1.remove_click_handler(evdModifyTxtColorButton, evdModifyTxtColorButton_eh); evdModifyTxtColorButton_eh = null;
		Module1.remove_click_handler(parModifyTxtColorButton, parModifyTxtColorButton_eh); parModifyTxtColorButton_eh = null;
		Module1.remove_click_handler(opt_invModifyTxtColorButton, opt_invModifyTxtColorButton_eh); opt_invModifyTxtColorButton_eh = null;
		Module1.remove_click_handler(opt_valModifyTxtColorButton, opt_valModifyTxtColorButton_eh); opt_valModifyTxtColorButton_eh = null;
		Module1.remove_click_handler(opt_optModifyTxtColorButton, opt_optModifyTxtColorButton_eh); opt_optModifyTxtColorButton_eh = null;
		Module1.remove_click_handler(pnlModifyColorButton, pnlModifyColorButton_eh); pnlModifyColorButton_eh = null;
		Module1.remove_click_handler(selPnlModifyColorButton, selPnlModifyColorButton_eh); selPnlModifyColorButton_eh = null;
		Module1.remove_click_handler(pnlModifyTxtColorButton, pnlModifyTxtColorButton_eh); pnlModifyTxtColorButton_eh = null;
		Module1.remove_click_handler(selPnlModifyTxtColorButton, selPnlModifyTxtColorButton_eh); selPnlModifyTxtColorButton_eh = null;
		Module1.remove_click_handler(btnBorderColorButton, btnBorderColorButton_eh); btnBorderColorButton_eh = null;
		Module1.remove_click_handler(buttonColorButton, buttonColorButton_eh); buttonColorButton_eh = null;
		Module1.remove_click_handler(boxConnectColorButton, boxConnectColorButton_eh); boxConnectColorButton_eh = null;
		Module1.remove_click_handler(boxBorderColorButton, boxBorderColorButton_eh); boxBorderColorButton_eh = null;
		Module1.remove_click_handler(allToDarkButton, allToDarkButton_eh); allToDarkButton_eh = null;
		Module1.remove_click_handler(allToDefaultButton, allToDefaultButton_eh); allToDefaultButton_eh = null;
		Module1.remove_click_handler(allToWhiteButton, allToWhiteButton_eh); allToWhiteButton_eh = null;
		Module1.remove_click_handler(allToDarkColorsButton, allToDarkColorsButton_eh); allToDarkColorsButton_eh = null;
		Module1.remove_click_handler(allToLightColorsButton, allToLightColorsButton_eh); allToLightColorsButton_eh = null;
		Module1.remove_click_handler(cancelButton, cancelButton_eh); cancelButton_eh = null;
		Module1.remove_click_handler(applyButton, applyButton_eh); applyButton_eh = null;
	}
}
