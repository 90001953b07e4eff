/*
 * xUnit tests that drive the main form and its dialogs through the Ui helpers. They cover the
 * Appearance dialog's Apply, Cancel and Close, and the screenshot, screen grab, PDF and copy-image
 * exports. Private handlers are invoked by name with Ui.Call. Dialogs are answered by Action<Form>
 * callbacks handed to Ui.Answering. The Appearance tests save the GCM settings first and restore
 * them in finally, because the dialog changes those shared static colours at once. The export
 * tests place two coloured panels at opposite corners of an oversized object panel and check their
 * pixels in the written image.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// Appearance; screenshot, screen grab and export
public class AppearanceExportTests
{
	/// <summary>
	/// The menu handler opens the dialog, and DoEvents lets it show. Single throws unless exactly
	/// one InputAppearance is open.
	/// </summary>
	private static InputAppearance open_appearance(MELDANO.MainForm mf)
	{
		Ui.Call(mf, "appearanceToolStripMenuItem_Click");
		Application.DoEvents();
		return Application.OpenForms.OfType<InputAppearance>().Single();
	}

	// answers the colour picker with `c`
	private static Action<Form> pick(Color c)
	{
		// The returned callback sets the picker's colour and closes it with OK, as if the user had
		// chosen c.
		return f =>
		{
			((ShowColorPicker)f).SelectedColor = c;
			f.DialogResult = DialogResult.OK;
		};
	}

	// answers the save dialog (a Form under Mono) with a path and a file type (1-based filter index)
	private static Action<Form> save_as(string path, int filter_index = 1)
	{
		// The file-type list is the non-editable combo whose first item holds a wildcard pattern,
		// and the name box is the editable combo. The filter index is 1-based, so 2 selects the
		// second type. The Save button is matched with its & mnemonic removed.
		return f =>
		{
			ComboBox[] combos = Ui.All<ComboBox>(f).ToArray();
			ComboBox types = combos.First(cb => cb.DropDownStyle == ComboBoxStyle.DropDownList && cb.Items.Count > 0 && cb.Items[0].ToString().Contains("*."));
			types.SelectedIndex = filter_index - 1;
			ComboBox name = combos.First(cb => cb.DropDownStyle == ComboBoxStyle.DropDown);
			name.Text = path;
			Ui.All<Button>(f).First(b => b.Text.Replace("&", "") == "Save").PerformClick();
		};
	}

	/// <summary>
	/// Holds the settings from keep_gcm until give_back_gcm; being static, it is shared by all
	/// tests in the class.
	/// </summary>
	private static ProjectSettings saved_gcm;

	private static void keep_gcm() { saved_gcm = Module1.settings_from_gcm(); }

	private static void give_back_gcm() { Module1.settings_to_gcm(saved_gcm); }

	[Fact]
	public unsafe void AppearanceApplyRecoloursProgramAndProject()
	{
		Ui.Run(() =>
		{
			keep_gcm();
			try
			{
				MELDANO.MainForm mf = Ui.NewMainForm();
				InputAppearance ia = open_appearance(mf);
				Assert.True(ia.Visible);
				Color c = Color.FromArgb(10, 200, 30);
				// Picking a colour changes GCM immediately, before Apply.
				Ui.Answering(() => Ui.Call(ia, "prjModifyColorButton_Click"), pick(c));
				Assert.Equal(c.ToArgb(), GCM.box_color_prj.ToArgb());
				Ui.Answering(() => Ui.Call(ia, "pnlModifyColorButton_Click"), pick(Color.FromArgb(40, 40, 40)));
				// The memento count is taken before Apply, so the later check shows that Apply
				// added at least one.
				int mementos = Module1.get_project(mf.rp_ptr).mementos.Count;
				Ui.Call(ia, "applyButton_Click");
				Application.DoEvents();
				ModelProject prj = Module1.get_project(mf.rp_ptr);
				// Apply writes the picked colours into the project settings: the green channel 200
				// of c and the red channel 40 of the panel colour.
				Assert.Equal(200, prj.settings->box_color_prj.g);
				Assert.Equal(40, prj.settings->panel_color.r);
				Assert.Equal(13, prj.settings->base_font_size);
				Assert.Equal(100, prj.settings->zoom_lvl);
				Assert.True(prj.mementos.Count > mementos);
				Assert.Equal(Color.FromArgb(40, 40, 40).ToArgb(), mf.mainPanel.BackColor.ToArgb());
				Assert.Equal(c.ToArgb(), GCM.box_color_prj.ToArgb());
				Assert.True(ia.IsDisposed);
			}
			finally
			{
				give_back_gcm();
			}
		});
	}

	[Fact]
	public unsafe void AppearanceCancelAndCloseRestoreOldColours()
	{
		Ui.Run(() =>
		{
			keep_gcm();
			try
			{
				MELDANO.MainForm mf = Ui.NewMainForm();
				Color old_panel = GCM.panel_color;
				Color old_req = GCM.box_color_req;
				InputAppearance ia = open_appearance(mf);
				// All to Dark changes GCM at once; Cancel must restore the old colour in GCM, on
				// the main panel and in the project settings.
				Ui.Call(ia, "allToDarkButton_Click");
				Assert.True(Module1.is_color_dark(GCM.panel_color));
				Ui.Call(ia, "cancelButton_Click");
				Application.DoEvents();
				Assert.Equal(old_panel.ToArgb(), GCM.panel_color.ToArgb());
				Assert.Equal(old_panel.ToArgb(), mf.mainPanel.BackColor.ToArgb());
				Assert.Equal(old_panel.ToArgb(), Module1.to_color(Module1.get_project(mf.rp_ptr).settings->panel_color).ToArgb());

				ia = open_appearance(mf);
				Ui.Answering(() => Ui.Call(ia, "reqModifyColorButton_Click"), pick(Color.Red));
				Assert.Equal(Color.Red.ToArgb(), GCM.box_color_req.ToArgb());
				// Closing the window without Apply or Cancel must also undo the picked colour.
				ia.Close();
				Application.DoEvents();
				Assert.Equal(old_req.ToArgb(), GCM.box_color_req.ToArgb());
			}
			finally
			{
				give_back_gcm();
			}
		});
	}

	// a main window whose object panel is larger than its viewport, with marks of known colours
	private static MELDANO.MainForm window_with_marks(out Panel[] marks)
	{
		MELDANO.MainForm mf = Ui.NewMainForm();
		Ui.Call(mf, "mainResize");
		Panel msp = mf.mainScrollPanel;
		// The scroll panel is made 300 px wider and 200 px taller than the viewport, so a capture
		// has to cover more than is visible.
		msp.Size = new Size(mf.mainPanel.ClientSize.Width + 300, mf.mainPanel.ClientSize.Height + 200);
		marks = new Panel[] { new Panel(), new Panel() };
		marks[0].Bounds = new Rectangle(20, 30, 60, 40);
		marks[0].BackColor = Color.FromArgb(12, 34, 56);
		// The second mark sits 90 px from the right and 70 px from the bottom, outside the visible
		// viewport.
		marks[1].Bounds = new Rectangle(msp.Width - 90, msp.Height - 70, 60, 40);
		marks[1].BackColor = Color.FromArgb(200, 30, 90);
		msp.Controls.AddRange(marks);
		// Bringing the marks to the front keeps other controls of the panel from covering them.
		marks[0].BringToFront();
		marks[1].BringToFront();
		Application.DoEvents();
		return mf;
	}

	// in a folder of its own: Mono's file dialog fails when closed while it makes thumbnails of its folder's images
	private static string temp_png()
	{
		string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "galvovia_shots")).FullName;
		// A new GUID per call gives every test its own file name.
		return Path.Combine(dir, Guid.NewGuid().ToString("N") + ".png");
	}

	// the pixel at the middle of `mark` (in the image, whose origin is `origin` in panel coordinates)
	private static void assert_mark(Bitmap bmp, Panel mark, Point origin)
	{
		// Samples the mark's centre shifted by origin: mark 0 at (20, 30, 60, 40) has centre (50,
		// 50), and with origin (10, 20) the pixel read is (40, 30).
		Color got = bmp.GetPixel(mark.Left + mark.Width / 2 - origin.X, mark.Top + mark.Height / 2 - origin.Y);
		Assert.Equal(mark.BackColor.ToArgb(), got.ToArgb());
	}

	[Fact]
	public unsafe void ScreenshotWritesPngOfTheWholePanel()
	{
		Ui.Run(() =>
		{
			MELDANO.MainForm mf = window_with_marks(out Panel[] marks);
			Size whole = mf.mainScrollPanel.Size;
			string path = temp_png();
			try
			{
				Ui.Answering(() => Ui.Call(mf, "screenshotButton_Click"), save_as(path));
				using (Bitmap bmp = new Bitmap(path))
				{
					Assert.Equal(whole, bmp.Size);
					assert_mark(bmp, marks[0], Point.Empty);
					assert_mark(bmp, marks[1], Point.Empty);
					// A pixel in the top middle, away from both marks, must show the panel's
					// background.
					Assert.Equal(mf.mainScrollPanel.BackColor.ToArgb(), bmp.GetPixel(whole.Width / 2, 5).ToArgb());
				}
				// After the screenshot, AutoScroll must be on again and the panel back at its full
				// size.
				Assert.True(mf.mainPanel.AutoScroll);
				Assert.Equal(whole, mf.mainScrollPanel.Size);

				// high quality (file type 2) of the gate example: taken at a higher zoom, larger than the panel at its zoom
				Ui.Call(mf, "gateExampleToolStripMenuItem_Click");
				// The first image is deleted, so the following load can only succeed on the new
				// file.
				File.Delete(path);
				Ui.Answering(() => Ui.Call(mf, "screenshotButton_Click"), save_as(path, 2));
				using (Bitmap bmp = new Bitmap(path))
				{
					Assert.True(bmp.Width > mf.mainScrollPanel.Width);
				}
				// The higher zoom used for the high-quality file is undone afterwards.
				Assert.Equal(100, Module1.get_zoom(mf.rp_ptr));
			}
			finally
			{
				File.Delete(path);
			}
		});
	}

	[Fact]
	public void ScreenGrabWritesTheDraggedArea()
	{
		Ui.Run(() =>
		{
			MELDANO.MainForm mf = window_with_marks(out Panel[] marks);
			// The overlay's selection is in screen coordinates, so the panel's top left is
			// converted first.
			Point o = mf.mainScrollPanel.PointToScreen(Point.Empty);
			string path = temp_png();
			try
			{
				Action<Form> drag = f =>
				{
					CropOverlayForm c = (CropOverlayForm)f;
					// A 100 by 80 selection starting 10, 20 px into the panel; mark 0 lies inside
					// it.
					c.selection = new Rectangle(o.X + 10, o.Y + 20, 100, 80);
					c.done = true;
					f.DialogResult = DialogResult.OK;
				};
				// The callbacks are given in the order the forms appear: the crop overlay, then
				// the save dialog.
				Ui.Answering(() => Ui.Call(mf, "screengrabButton_Click"), drag, save_as(path));
				using (Bitmap bmp = new Bitmap(path))
				{
					Assert.Equal(new Size(100, 80), bmp.Size);
					assert_mark(bmp, marks[0], new Point(10, 20));
				}
				// outside the object panel: refused
				Action<Form> away = f =>
				{
					((CropOverlayForm)f).selection = new Rectangle(0, 0, 5, 5);
					((CropOverlayForm)f).done = true;
					f.DialogResult = DialogResult.OK;
				};
				// Answering returns the texts of the forms it answered, which is how the refusal
				// message is checked.
				var seen = Ui.Answering(() => Ui.Call(mf, "screengrabButton_Click"), away, Ui.Press(DialogResult.OK));
				Assert.Contains(seen, s => s.Contains("Please select image within the tabpage."));
			}
			finally
			{
				File.Delete(path);
			}
		});
	}

	[Fact]
	public void PdfWithoutPdfPrinterSaysSo()
	{
		Ui.Run(() =>
		{
			MELDANO.MainForm mf = window_with_marks(out Panel[] marks);
			string path = Path.ChangeExtension(temp_png(), ".pdf");
			// A .pdf path with the seventh file type; the expected outcome is the message, no
			// file, and AutoScroll back on.
			var seen = Ui.Answering(() => Ui.Call(mf, "screenshotButton_Click"), save_as(path, 7), Ui.Press(DialogResult.OK));
			Assert.Contains(seen, s => s.Contains("No PDF printer found."));
			Assert.False(File.Exists(path));
			Assert.True(mf.mainPanel.AutoScroll);
		});
	}

	[Fact]
	public void CopyImagePutsPngOnClipboard()
	{
		Ui.Run(() =>
		{
			MELDANO.MainForm mf = window_with_marks(out Panel[] marks);
			using (ExportImage ei = new ExportImage())
			{
				// ExportImage is disposed right after copy_image; the clipboard content is read
				// only afterwards.
				ei.copy_image();
			}
			// The PNG entry is read as a stream; its size must be the whole panel, and the
			// off-screen mark must be in it.
			object o = Clipboard.GetData("PNG");
			using (Bitmap bmp = new Bitmap((Stream)o))
			{
				Assert.Equal(mf.mainScrollPanel.Size, bmp.Size);
				assert_mark(bmp, marks[1], Point.Empty);
			}
		});
	}
}
