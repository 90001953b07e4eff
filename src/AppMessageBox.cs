/*
 * A modal message dialog that lays out a wrapped text label and a row of buttons, sizes itself
 * around them, places itself on screen and blocks in ShowDialog inside its own constructor, so the
 * caller gets control back only after the dialog has closed. The subclasses fix the caption and
 * the buttons: one OK button for error, warning and information, and Yes/No/Cancel for a question.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

// A message box in the program's colours; it shows itself (modal) from its constructor.
internal class AppMessageBox : AppFormBase
{
	public AppLabel text_lbl;

	public AppMessageBox(string caption, string text, string[] button_texts, DialogResult[] results) : base(caption)
	{
		int fh = GCM.app_font.Height;
		text_lbl = new AppLabel(this, text, fh, TitleBarHeight + fh, GCM.panel_text_color);
		// The width is capped at 30 font heights and the height at 0, which leaves the height
		// unbounded, so long text wraps and the label grows downward; Bottom and Right below then
		// reflect the wrapped size.
		text_lbl.MaximumSize = new Size(fh * 30, 0);
		text_lbl.AutoSize = true;
		int ypos = text_lbl.Bottom + fh;
		int xpos = fh;
		// button_texts and results are paired by index, so results must be at least as long as
		// button_texts.
		for (int i = 0; i < button_texts.Length; i++)
		{
			AppButton b = new AppButton(this, button_texts[i], xpos, ypos);
			b.DialogResult = results[i];
			xpos = b.Right + fh / 2;
			// The first button becomes the Enter default.
			if (i == 0)
			{
				AcceptButton = b;
			}
			// This is reassigned on every pass, so Escape ends up on the last button, for example
			// Cancel in the question box.
			CancelButton = b;
		}
		// The width is whichever reaches further right, the button row or the label, plus a
		// margin; the height leaves three font heights below the top of the button row.
		ClientSize = new Size(Math.Max(xpos, text_lbl.Right) + fh, ypos + fh * 3);
		Module1.place_form(this, Module1.screen_fraction_to_pixels(0.4, 0.4), fh);
		ShowDialog();
	}
}

internal class AppMessageBoxError : AppMessageBox
{
	public AppMessageBoxError(string text) : base("Error", text, new[] { "OK" }, new[] { DialogResult.OK }) { }
}

internal class AppMessageBoxWarning : AppMessageBox
{
	public AppMessageBoxWarning(string text) : base("Warning", text, new[] { "OK" }, new[] { DialogResult.OK }) { }
}

internal class AppMessageBoxInfo : AppMessageBox
{
	public AppMessageBoxInfo(string text) : base("Information", text, new[] { "OK" }, new[] { DialogResult.OK }) { }
}

// Yes / No / Cancel; `action` names what Yes does ("save")
internal class AppMessageBoxQuestion : AppMessageBox
{
	public AppMessageBoxQuestion(string text, string action)
		: base("Question", text, new[] { "Yes, " + action, "No", "Cancel" }, new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel }) { }
}
