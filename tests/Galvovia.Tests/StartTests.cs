using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class StartTests
{
	// the main window opens on a new, empty project, unlicensed
	[Fact]
	public unsafe void MainWindowOpensOnANewProject()
	{
		Ui.Run(() =>
		{
			MELDANO.MainForm mf = Ui.NewMainForm();
			Assert.Contains(Ui.All<MenuStrip>(mf).Single().Items.Cast<ToolStripItem>(), i => i.Text == "File");
			Assert.True(mf.standardToolStrip.Visible);
			Assert.Equal(6, mf.topToolStripTabPageButtons.buttons.Length);
			Assert.True(mf.rp_ptr != null);
			Assert.False(mf.valid_license);
			Assert.False(mf.saveToolStripButton.Enabled);
			Assert.False(mf.saveAsToolStripButton.Enabled);
			// Rendered off screen so its pixel colours can be read back.
			Bitmap bmp = new Bitmap(mf.standardToolStrip.Width, mf.standardToolStrip.Height);
			mf.standardToolStrip.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
			// An item counts as showing text when any pixel in its bounds is exactly
			// GCM.panel_text_color; the disabled Save button must show none.
			Func<ToolStripItem, bool> text_drawn = it => Enumerable.Range(it.Bounds.Left, it.Width).Any(x => Enumerable.Range(it.Bounds.Top, it.Height).Any(y => bmp.GetPixel(x, y).ToArgb() == GCM.panel_text_color.ToArgb()));
			Assert.True(text_drawn(mf.newToolStripButton));
			Assert.False(text_drawn(mf.saveToolStripButton));
			Assert.Single(mf.mainTreeView.Nodes);
			Assert.Single(mf.mainScrollPanel.Controls.OfType<objBoxPRJ>());
		});
	}
}
