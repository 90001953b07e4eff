using System.Windows.Forms;

partial class AppTextBox
{
	// pastes the clipboard's text as plain text; a single-line box gets it on one line
	private void HandlePaste()
	{
		if (ReadOnly || !Clipboard.ContainsText())
		{
			return;
		}
		string t = Clipboard.GetText();
		if (!Multiline)
		{
			t = t.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
		}
		SelectedText = t;
	}
}
