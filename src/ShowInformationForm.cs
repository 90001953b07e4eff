/*
 * Shows a text in a read-only, word-wrapped box above a bottom bar with a Close button, placed at
 * a fraction of the screen. The constructor itself calls ShowDialog, so creating the form displays
 * it and returns only once it is closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

// a read-only, scrollable text with a Close button; shows itself modally
internal class ShowInformationForm : AppFormResizable
{
	private TextBox textBox;
	private AppButton closeButton;

	public ShowInformationForm(string title, string text) : base(title)
	{
		try
		{
			int fh = GCM.app_font.Height;
			// Half a font height, rounded away from zero: fh 15 gives 8.
			int margin = (int)Math.Round(fh * 0.5, MidpointRounding.AwayFromZero);
			this.Size = new Size(fh * 36, fh * 24);
			this.KeyPreview = true;

			Panel bottom = new Panel();
			bottom.Dock = DockStyle.Bottom;
			bottom.Height = fh * 2 + margin * 2;
			bottom.BackColor = GCM.panel_color;
			this.closeButton = new AppButton(bottom, "Close", fh, margin);
			this.closeButton.DialogResult = DialogResult.Cancel;
			this.AcceptButton = this.closeButton;
			this.CancelButton = this.closeButton;

			this.textBox = new TextBox();
			this.textBox.Multiline = true;
			this.textBox.ReadOnly = true;
			this.textBox.WordWrap = true;
			this.textBox.ScrollBars = ScrollBars.Vertical;
			this.textBox.Dock = DockStyle.Fill;
			this.textBox.BorderStyle = BorderStyle.None;
			this.textBox.Font = GCM.app_font;
			this.textBox.BackColor = GCM.panel_color;
			this.textBox.ForeColor = GCM.panel_text_color;
			// Line breaks are first reduced to \n and then all turned into \r\n, the form a
			// multiline TextBox breaks lines at; null text shows as empty.
			this.textBox.Text = (text ?? "").Replace("\r\n", "\n").Replace("\n", "\r\n");
			this.textBox.SelectionStart = 0;
			this.textBox.SelectionLength = 0;

			Panel middle = new Panel();
			middle.Dock = DockStyle.Fill;
			middle.Padding = new Padding(fh, margin, fh, 0);
			middle.BackColor = GCM.panel_color;
			middle.Controls.Add(this.textBox);

			this.Controls.Add(middle);
			this.Controls.Add(bottom);
			// Docking runs from the highest child index down, so the filling middle panel at index
			// 0 is laid out last and takes the space above the bottom bar.
			this.Controls.SetChildIndex(middle, 0);

			Module1.place_form(this, Module1.screen_fraction_to_pixels(0.2, 0.15), fh);
			this.ShowDialog();
		}
		catch
		{
			base.Dispose(true);
			throw;
		}
	}

	protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
	{
		// Escape is caught here, before the text box gets the key, and closes the form with
		// Cancel.
		if (keyData == Keys.Escape)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
			return true;
		}
		return base.ProcessCmdKey(ref msg, keyData);
	}
}
