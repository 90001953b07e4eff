/*
 * Shows a caption, a single drop-down list and OK/Cancel buttons, all laid out in multiples of the
 * application font height. The dialog sizes itself to fit these controls and is placed through
 * Module1.place_form. After it closes, the caller reads the chosen index through
 * result_combo_index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

// asks for one choice out of `combo_items`; `default_item` is chosen first when it is one of them
internal class InputDialog : AppFormBase
{
	private List<ComboBox> combos = new List<ComboBox>();

	public InputDialog(Point location, string title, string text, string default_item, List<string> combo_items) : base(title)
	{
		int fh = GCM.app_font.Height;
		AppLabel label = new AppLabel(this, text, fh, TitleBarHeight + fh, GCM.panel_text_color);
		label.AutoSize = true;
		ComboBox cb = new ComboBox();
		cb.DropDownStyle = ComboBoxStyle.DropDownList;
		cb.Font = GCM.app_font;
		cb.Items.AddRange(combo_items.ToArray());
		cb.Location = new Point(fh, label.Bottom + fh / 2);
		cb.Width = fh * 24;
		// With no items nothing is selected; otherwise a default missing from the list gives
		// IndexOf -1, which Math.Max lifts to 0. For items {"a","b"} and default "c", "a" is
		// selected.
		cb.SelectedIndex = combo_items.Count == 0 ? -1 : Math.Max(0, combo_items.IndexOf(default_item));
		Controls.Add(cb);
		combos.Add(cb);
		ActiveControl = cb;
		int ypos = cb.Bottom + fh;
		AppButton ok = new AppButton(this, "OK", fh, ypos);
		ok.DialogResult = DialogResult.OK;
		AppButton cancel = new AppButton(this, "Cancel", ok.Right + fh, ypos);
		cancel.DialogResult = DialogResult.Cancel;
		AcceptButton = ok;
		CancelButton = cancel;
		ClientSize = new Size(Math.Max(cb.Right, label.Right) + fh, ok.Bottom + fh);
		Module1.place_form(this, location, fh);
	}

	// the index chosen in combo box `i_combo`, -1 for none
	public int result_combo_index(int i_combo)
	{
		return combos[i_combo].SelectedIndex;
	}
}
