using System;
using System.Drawing;
using System.Windows.Forms;

// issue 6
internal partial class ExportImage
{
	private void set_defaults() { throw new NotImplementedException(); }
	private void hide_stts_tooltips() { throw new NotImplementedException(); }
	private void restore_stts_tooltips() { throw new NotImplementedException(); }
	private void backup_main_scroll_panel_state() { throw new NotImplementedException(); }
	private void prepare_main_scroll_panel() { throw new NotImplementedException(); }
	private void restore_main_scroll_panel_state() { throw new NotImplementedException(); }
}

internal class CropOverlayForm : Form
{
	public bool done;
	public Rectangle selection;
}
