/*
 * Explains the nine object kinds of the model in a window: a staircase of coloured buttons, one
 * per kind, on the left, and the chosen kind's title and explanation on the right. Each button
 * handler calls show_kind with an index into explain_texts, which sets the title and passes the
 * normal and bullet texts to set_explain_text as native strings. layout rebuilds every control at
 * a given font size; apply_normal_layout uses the base size and window width,
 * apply_maximized_layout 1.4 times that size and the client width. The shown kind survives a
 * rebuild because layout ends by showing it again.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

partial class ShowObjectExplain
{
	// the object kind shown (index into explain_texts), kept across layouts
	private int shown_kind;

	/// <summary>
	/// Every control on the panel after a layout, disposed at the start of the next one.
	/// </summary>
	private System.Collections.Generic.List<Control> old_controls = new System.Collections.Generic.List<Control>();

	// the text font of the current layout (the bold and italic ones are bolt_font and int_req_obj_font)
	private Font text_font;

	// title, normal text, bullet text (maximised window)
	private static readonly string[][] explain_texts =
	{
		new[] { "Project",
			"The project holds everything Galvovia knows about one product or system: its user stories, and below them the mandates, requirements, design problems, options, arguments and evidence. It also keeps the parameter types, the references and the undo history, and is saved as one file.",
			"• the top object, one per file\n• holds the user stories and all objects below them\n• keeps parameter types, references, settings\n• keeps the undo / redo history" },
		new[] { "User story",
			"A user story says, in the words of a user or stakeholder, what they want and why (\"As a ... I want ... so that ...\"). It is the origin of the work: each user story gets one mandate, from which the requirements are derived.",
			"• what a user or stakeholder wants, and why\n• child of the project\n• gets one mandate\n• subject, verb and capability describe it" },
		new[] { "Mandate",
			"The mandate is the commitment to fulfil a user story. It carries a remark and a readiness level (0 to 9) that tells how far the solution has matured, and the requirements and goals derived from the user story hang below it. Evidence review starts from the mandate.",
			"• the commitment to fulfil one user story\n• readiness level 0 .. 9 and a remark\n• parent of the requirements and goals\n• start of the evidence review" },
		new[] { "Requirement",
			"A requirement states what the solution shall do or be: subject, verb, capability and a parameter with its type and unit. A requirement can be a goal (with a weight) or functional, and can be derived from an argument. Design problems ask how to meet it.",
			"• what the solution shall do or be\n• subject, verb, capability, parameter\n• may be a goal (with weight) or functional\n• design problems and arguments hang below it" },
		new[] { "Argument",
			"An argument explains why an option meets (or fails) the requirements: it says what it validates. Requirements may be derived from it, and evidence below it shows how well it is supported.",
			"• why an option meets the requirements\n• says what it validates\n• requirements may be derived from it\n• supported by evidence" },
		new[] { "Evidence",
			"Evidence supports an argument: a test, a calculation, a document or a prototype. It has its own readiness level and points at a reference (a document or web link in the project's list of references).",
			"• supports an argument\n• readiness level 0 .. 9\n• points at a reference (document, link)" },
		new[] { "Design problem",
			"A design problem is the question a requirement raises: how can this be achieved? It collects the options that answer it. A design problem may serve several requirements at once.",
			"• the question a requirement raises: how?\n• may have several parent requirements\n• its children are the options that answer it" },
		new[] { "Option",
			"An option is one possible answer to a design problem. Arguments below it weigh it against the requirements, so it can be chosen, kept open or ruled out. An option may have sub-options and integration requirements.",
			"• one possible answer to a design problem\n• weighed by arguments below it\n• may have sub-options\n• may have integration requirements" },
		new[] { "Integration requirement",
			"An integration requirement is a requirement that an option brings with it: what the rest of the design must provide so that the option fits. It belongs either to a sub-option of the option, or to a design problem that the option raises.",
			"• a requirement an option brings with it\n• what the rest of the design must provide\n• either for a sub-option\n• or for a design problem the option raises" },
	};

	/// <summary>
	/// The native wide string exists only for the add_button call and is deleted right after it.
	/// </summary>
	private unsafe AppButton explain_btn(string text, int x, int y, Color fore, Color back, EventHandler handler, Font font)
	{
		std.wstring* w = Module1.make_wstring(text);
		AppButton b = add_button(w, new Point(x, y), fore, back, handler, font);
		Module1.delete(w, 8);
		return b;
	}

	/// <summary>
	/// k indexes explain_texts from 0 to 8 in the table's order, not the buttons' order: Argument
	/// is 4 although its button sits below Integration req.
	/// </summary>
	private unsafe void show_kind(int k)
	{
		this.shown_kind = k;
		this.headerLabel.Text = explain_texts[k][0];
		std.wstring* normal = Module1.make_wstring(explain_texts[k][1]);
		std.wstring* bullet = Module1.make_wstring(explain_texts[k][2]);
		set_explain_text(normal, bullet);
		Module1.delete(normal, 8);
		Module1.delete(bullet, 8);
		// Index 8, the integration requirement, is the only kind that also brings up the labels
		// for its two variants.
		if (k == 8)
		{
			show_int_req_controls();
		}
		GC.KeepAlive(this);
	}

	// lays everything out for a window of width `width`, fonts of height unit `f`; returns the height needed
	private int layout(float f, int width)
	{
		// the controls of the layout before are gone from the panel: free them
		foreach (Control c in this.old_controls)
		{
			// Disposing a control also removes it from its parent, so the panel holds none of the
			// old layout before new controls are added.
			c.Dispose();
		}
		this.old_controls.Clear();
		// Only the regular font is kept in a field and disposed on the next call; the bold and
		// italic fonts are made anew each time.
		if (this.text_font != null)
		{
			this.text_font.Dispose();
		}
		this.bolt_font = new Font(GCM.app_font.Name, f * 1.3f, FontStyle.Bold, GraphicsUnit.Pixel);
		this.int_req_obj_font = new Font(GCM.app_font.Name, f * 0.9f, FontStyle.Italic, GraphicsUnit.Pixel);
		Font font = this.text_font = new Font(GCM.app_font.Name, f, FontStyle.Regular, GraphicsUnit.Pixel);
		// All spacing follows the real font height fhp: with fhp 18, a button is 180 × 36, the
		// object gap is 9, the indent step 18 and lwr_shift 36.
		int fhp = font.Height;
		this.h_button = fhp * 2;
		this.half_h = this.h_button / 2;
		this.w_button = fhp * 10;
		this.half_w = this.w_button / 2;
		this.obj_dist = fhp / 2;
		this.half_obj_dist = this.obj_dist / 2;
		this.lwr_shift = fhp * 2;
		this.half_lwr_shift = fhp;
		this.left_pos = fhp;
		this.y_pos = this.TitleBarHeight + this.obj_dist;

		AppLabel intro = new AppLabel(layoutPanel, "Click an object to see what it is:", font, left_pos, y_pos, GCM.panel_text_color);
		y_pos = intro.Bottom + obj_dist;
		int top = y_pos;

		// the objects as they hang below each other
		int x = left_pos;
		// Each button sits one step lower (45 at fhp 18) and one indent further right than the one
		// above; Integration req. and Argument share the same indent.
		int step = h_button + obj_dist;
		explainPRJbutton = explain_btn("Project", x, y_pos, GCM.txt_color_prj, GCM.box_color_prj, epb_eh, font);
		explainUSYbutton = explain_btn("User story", x + half_lwr_shift, y_pos += step, GCM.txt_color_usy, GCM.box_color_usy, eub_eh, font);
		explainMANbutton = explain_btn("Mandate", x + half_lwr_shift * 2, y_pos += step, GCM.txt_color_man, GCM.box_color_man, emb_eh, font);
		explainREQbutton = explain_btn("Requirement", x + half_lwr_shift * 3, y_pos += step, GCM.txt_color_req, GCM.box_color_req, erb_eh, font);
		explainDPRbutton = explain_btn("Design problem", x + half_lwr_shift * 4, y_pos += step, GCM.txt_color_dpr, GCM.box_color_dpr, edb_eh, font);
		explainOPTbutton = explain_btn("Option", x + half_lwr_shift * 5, y_pos += step, GCM.txt_color_opt_opt, GCM.box_color_opt_opt, eob_eh, font);
		explainIntegrationRequirementbutton = explain_btn("Integration req.", x + half_lwr_shift * 6, y_pos += step, GCM.txt_color_req, GCM.box_color_req, eir_eh, font);
		explainARGbutton = explain_btn("Argument", x + half_lwr_shift * 6, y_pos += step, GCM.txt_color_arg, GCM.box_color_arg, eab_eh, font);
		explainEVDbutton = explain_btn("Evidence", x + half_lwr_shift * 7, y_pos += step, GCM.txt_color_evd, GCM.box_color_evd, eeb_eh, font);
		int buttons_bottom = y_pos + h_button;
		// The text column starts past the most indented button plus lwr_shift: at fhp 18 and
		// left_pos 18, 18 + 126 + 180 + 36 = 360.
		int text_x = x + half_lwr_shift * 7 + w_button + lwr_shift;

		// the explanation: bold title and text
		headerLabel = new AppLabel(layoutPanel, "", bolt_font, text_x, top, GCM.panel_text_color);
		explainLabel = new AppLabel(layoutPanel, "", font, text_x, headerLabel.Top + bolt_font.Height + obj_dist, GCM.panel_text_color);
		explainLabel.AutoSize = false;
		// Width fills the window less the column start and two margins, at least one button wide;
		// height reaches to four font heights above the lowest button's bottom, at least four font
		// heights.
		explainLabel.Size = new Size(Math.Max(w_button, width - text_x - left_pos * 2), Math.Max(fhp * 4, buttons_bottom - explainLabel.Top - fhp * 4));

		// the two kinds of integration requirement, shown with that explanation
		int iy = explainLabel.Bottom + obj_dist;
		AppLabel ir1 = new AppLabel(layoutPanel, "Option  →  sub-option integration requirement", int_req_obj_font, text_x, iy, GCM.panel_text_color);
		AppLabel ir2 = new AppLabel(layoutPanel, "Option  →  design-problem integration requirement\n        →  design problem", int_req_obj_font, text_x, iy + int_req_obj_font.Height + obj_dist, GCM.panel_text_color);
		int_req_controls.Add(ir1);
		int_req_controls.Add(ir2);

		// footer: web site and e-mail
		y_pos = buttons_bottom + lwr_shift;
		// The footer starts lwr_shift below the lowest button; each link is placed right of the
		// control before it and has its own click handler.
		footerLabel = new AppLabel(layoutPanel, "More about Galvovia:", font, left_pos, y_pos, GCM.panel_text_color);
		link1 = new LinkLabel();
		link1.AutoSize = true;
		link1.Font = font;
		link1.Text = "www.galvovia.com";
		link1.Location = new Point(footerLabel.Right + obj_dist, y_pos);
		link1.LinkClicked += l_lllc_eh;
		layoutPanel.Controls.Add(link1);
		emailLink = new LinkLabel();
		emailLink.AutoSize = true;
		emailLink.Font = font;
		emailLink.Text = "info@galvovia.com";
		emailLink.Location = new Point(link1.Right + lwr_shift, y_pos);
		emailLink.LinkClicked += e_lllc_eh;
		layoutPanel.Controls.Add(emailLink);
		numberLabel = new AppLabel(layoutPanel, "9 object kinds", font, left_pos, y_pos + fhp + obj_dist, GCM.panel_text_color);

		// Runs once headerLabel and explainLabel of this layout exist, and restores the kind
		// picked before the rebuild.
		show_kind(this.shown_kind);
		// Taken after show_kind so whatever it adds to the panel is also freed at the next layout.
		this.old_controls.AddRange(this.layoutPanel.Controls.Cast<Control>());
		GC.KeepAlive(this);
		// The needed height is the lower of the count label and the explanation, plus two
		// lwr_shift of margin.
		return Math.Max(numberLabel.Bottom, explainLabel.Bottom) + lwr_shift * 2;
	}

	/// <summary>
	/// Base font size over the whole window width; the caller receives the needed height.
	/// </summary>
	private int apply_normal_layout()
	{
		return layout(this.fh, this.Width);
	}

	/// <summary>
	/// 1.4 times the base font size over the client width; the needed height is dropped here.
	/// </summary>
	private void apply_maximized_layout()
	{
		layout(this.fh * 1.4f, this.ClientSize.Width);
	}

	/// <summary>
	/// Each handler passes the explain_texts index of its kind.
	/// </summary>
	private void explainPRJbutton_Click(object sender, EventArgs e) { show_kind(0); GC.KeepAlive(this); }
	private void explainUSYbutton_Click(object sender, EventArgs e) { show_kind(1); GC.KeepAlive(this); }
	private void explainMANbutton_Click(object sender, EventArgs e) { show_kind(2); GC.KeepAlive(this); }
	private void explainREQbutton_Click(object sender, EventArgs e) { show_kind(3); GC.KeepAlive(this); }
	private void explainARGbutton_Click(object sender, EventArgs e) { show_kind(4); GC.KeepAlive(this); }
	private void explainEVDbutton_Click(object sender, EventArgs e) { show_kind(5); GC.KeepAlive(this); }
	private void explainDPRbutton_Click(object sender, EventArgs e) { show_kind(6); GC.KeepAlive(this); }
	private void explainOPTbutton_Click(object sender, EventArgs e) { show_kind(7); GC.KeepAlive(this); }
	private void explainIntegrationRequirementButton_Click(object sender, EventArgs e) { show_kind(8); GC.KeepAlive(this); }
}
