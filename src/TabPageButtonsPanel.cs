/*
 * Provides a row of six flat buttons that acts as a one-of-six switch for the object panel's view,
 * plus a combo box and a tool strip renderer that use the shared GCM colours and font. A click
 * sets one of the six On flags from the button's Tag index, recolours the buttons and has the main
 * form rebuild its panel. set_size_location_and_font has to run after GCM.app_font is set; it
 * gives every button the width of the widest caption and places the row.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MELDANO
{
	// the six tab-page buttons: each shows one view of the project in the object panel
	public class TabPageButtonsPanel : Panel
	{
		/// <summary>
		/// After any click exactly one flag is true, and Project starts selected. Because these are
		/// public fields, changing one from outside needs apply_btn_colors to show it.
		/// </summary>
		public bool projectButtonOn = true, problemsButtonOn, optionsButtonOn, validationButtonOn, requirementsTreeButtonOn, vButtonOn;
		public int button_width;
		public Button[] buttons;
		private MainForm main_form;
		/// <summary>
		/// The order matters: index i is button i's Tag and selects flag i both in the click
		/// handler and in apply_btn_colors.
		/// </summary>
		private static readonly string[] button_texts = { "Project", "Problems", "Options", "Validation", "Requirements Tree", "V" };

		public TabPageButtonsPanel(MainForm mf)
		{
			main_form = mf;
			// Sizes, fonts and colours stay unset until set_size_location_and_font runs.
			buttons = new Button[6];
			for (int i = 0; i < 6; i++)
			{
				Button b = new Button();
				b.Text = button_texts[i];
				b.Tag = i;
				b.FlatStyle = FlatStyle.Flat;
				b.Click += new EventHandler(tab_button_Click);
				Controls.Add(b);
				buttons[i] = b;
			}
		}

		private void tab_button_Click(object sender, EventArgs e)
		{
			// The constructor stored an int in Tag, so this unboxing cast matches.
			int i = (int)((Button)sender).Tag;
			projectButtonOn = i == 0;
			problemsButtonOn = i == 1;
			optionsButtonOn = i == 2;
			validationButtonOn = i == 3;
			requirementsTreeButtonOn = i == 4;
			vButtonOn = i == 5;
			apply_btn_colors();
			main_form.populate_mainPanel(false);
		}

		public void set_button_width()
		{
			int w = 0;
			foreach (string t in button_texts)
			{
				w = Math.Max(w, TextRenderer.MeasureText(t, GCM.app_font).Width);
			}
			// The width is the widest caption plus one font height of padding; for example, a 120
			// px caption with a 15 px font gives 135 px for every button.
			button_width = w + GCM.app_font.Height;
		}

		// right of the standard tool strip when there is room, else below it
		public void set_size_location_and_font()
		{
			set_button_width();
			int h = GCM.app_font.Height + 10;
			for (int i = 0; i < 6; i++)
			{
				buttons[i].Font = GCM.app_font;
				buttons[i].Bounds = new Rectangle(i * button_width, 0, button_width, h);
			}
			Size = new Size(button_width * 6, h);
			ToolStrip ts = main_form.standardToolStrip;
			// Places the panel at the form's right edge minus twice the border thickness: a client
			// width of 1000, a panel width of 810 and a border of 2 give x 186. If x falls left of
			// the tool strip's right edge, the panel moves to the left margin just below the tool
			// strip instead.
			int x = main_form.ClientSize.Width - Width - GCM.box_border_thickness * 2;
			int y = ts.Top;
			if (x < ts.Right)
			{
				x = GCM.box_border_thickness * 2;
				y = ts.Bottom + 2;
			}
			Location = new Point(x, y);
			apply_btn_colors();
		}

		public void apply_btn_colors()
		{
			bool[] on = { projectButtonOn, problemsButtonOn, optionsButtonOn, validationButtonOn, requirementsTreeButtonOn, vButtonOn };
			BackColor = GCM.button_color;
			for (int i = 0; i < 6; i++)
			{
				buttons[i].BackColor = on[i] ? GCM.panel_color_sel : GCM.button_color;
				buttons[i].ForeColor = on[i] ? GCM.panel_text_color_sel : GCM.panel_text_color;
				buttons[i].FlatAppearance.BorderColor = GCM.btn_border_color;
			}
		}
	}

	// a combo box drawn in the program's colours
	public class AppComboBox : ComboBox
	{
		public Color cbBackColor { get { return BackColor; } set { BackColor = value; } }
		public Color cbForeColor { get { return ForeColor; } set { ForeColor = value; } }
		public Color cbBorderColor;

		// sets the app font and returns the width that shows `n_chars` characters
		public int set_font_and_fit(int n_chars)
		{
			Font = GCM.app_font;
			// A run of n 'W' characters stands in for wide text, and a vertical scroll bar's width
			// is added as extra room.
			Width = TextRenderer.MeasureText(new string('W', n_chars), Font).Width + SystemInformation.VerticalScrollBarWidth;
			return Width;
		}
	}
}

// paints tool strips and menus in the program's colours
public class CustomToolStripRenderer : ToolStripProfessionalRenderer
{
	/// <summary>
	/// These are set by set_colors and read by the render overrides; hover, selection and disabled
	/// text use GCM colours directly instead.
	/// </summary>
	private Color border_color, back_color, text_color, item_back_color, item_text_color;

	public CustomToolStripRenderer()
	{
		set_to_btn_colors();
	}

	public void set_to_btn_colors()
	{
		set_colors(GCM.btn_border_color, GCM.button_color, GCM.panel_text_color, GCM.button_color, GCM.panel_text_color);
	}

	public void set_colors(Color border, Color back, Color text, Color item_back, Color item_text)
	{
		border_color = border;
		back_color = back;
		text_color = text;
		item_back_color = item_back;
		item_text_color = item_text;
	}

	protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
	{
		// Drop-down menus get item_back_color and other strips get back_color; set_to_btn_colors
		// makes both the button colour.
		using (SolidBrush b = new SolidBrush(e.ToolStrip is ToolStripDropDown ? item_back_color : back_color))
		{
			e.Graphics.FillRectangle(b, e.AffectedBounds);
		}
	}

	protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
	{
		using (Pen p = new Pen(border_color))
		{
			e.Graphics.DrawRectangle(p, 0, 0, e.ToolStrip.Width - 1, e.ToolStrip.Height - 1);
		}
	}

	protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
	{
		// Hovered or pressed items always use the selection colour, whatever set_colors gave.
		Color c = e.Item.Selected || e.Item.Pressed ? GCM.panel_color_sel : e.Item.IsOnDropDown ? item_back_color : back_color;
		using (SolidBrush b = new SolidBrush(c))
		{
			e.Graphics.FillRectangle(b, new Rectangle(Point.Empty, e.Item.Size));
		}
	}

	protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
	{
		// Disabled items take the border colour; otherwise selected, then drop-down, then
		// top-level colours apply in that order, and the base class draws the text with the chosen
		// colour.
		e.TextColor = !e.Item.Enabled ? GCM.btn_border_color : e.Item.Selected ? GCM.panel_text_color_sel : e.Item.IsOnDropDown ? item_text_color : text_color;
		base.OnRenderItemText(e);
	}
}
