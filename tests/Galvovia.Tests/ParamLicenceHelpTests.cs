using System;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

public class ParamLicenceHelpTests
{
	// a click on a cell of the parameter table, as the user makes it
	static void ClickCell(ParamForm f, int row, int col)
	{
		DataGridView dgv = f.dataGridView;
		Rectangle r = dgv.GetCellDisplayRectangle(col, row, false);
		// dataGridView_Click gets no cell, so the real cursor is set over the cell's centre and
		// events are pumped before the call.
		Cursor.Position = dgv.PointToScreen(new Point(r.X + r.Width / 2, r.Y + r.Height / 2));
		Application.DoEvents();
		Ui.Call(f, "dataGridView_Click");
	}

	static void TypeNewRow(ParamForm f, string type, string unit, string factor, string delta)
	{
		// The last row is the grid's new-entry row.
		DataGridViewRow row = f.dataGridView.Rows[f.dataGridView.Rows.Count - 1];
		row.Cells[1].Value = type;
		row.Cells[2].Value = unit;
		row.Cells[3].Value = factor;
		row.Cells[4].Value = delta;
	}

	// Tools > Customize parameters: `work` runs in the parameter table while it is shown, then it is closed
	static void OpenParams(MELDANO.MainForm mf, Action<ParamForm> work)
	{
		Ui.Answering(() => Ui.Call(mf, "customizeParametersToolStripMenuItem_Click"), f =>
		{
			work((ParamForm)f);
			f.Close();
		});
	}

	// the parameter table: add a type, edit its target, undo both with Ctrl+Z
	[Fact]
	public unsafe void ParameterTableAddsEditsAndUndoes()
	{
		Ui.Run(() =>
		{
			MELDANO.MainForm mf = Ui.NewMainForm();
			ModelProject prj = Module1.get_project(mf.rp_ptr);
			OpenParams(mf, f =>
			{
				TypeNewRow(f, "mass", "kg", "1000", "0.5");
				// Column 6 is the button cell. On the new row it adds the type, and a fresh empty
				// row follows.
				ClickCell(f, f.dataGridView.Rows.Count - 1, 6);
				Assert.Single(prj.param_types);
				Assert.Equal(1000.0, prj.param_types[0].factor);
				Assert.Equal(2, f.dataGridView.Rows.Count);
				Assert.Equal("mass", f.dataGridView.Rows[0].Cells[1].Value);

				// Column 5 asks for the target text.
				Ui.Answering(() => ClickCell(f, 0, 5), Ui.Type("below 5 t"));
				Assert.Equal("below 5 t", prj.param_types[0].target);

				Message m = new Message();
				// Each Ctrl+Z takes back one step: the target first, then the added type.
				Ui.Call(f, "ProcessCmdKey", m, Keys.Control | Keys.Z);
				Assert.Equal("", prj.param_types[0].target);
				Ui.Call(f, "ProcessCmdKey", m, Keys.Control | Keys.Z);
				Assert.Empty(prj.param_types);
				Ui.Call(f, "ProcessCmdKey", m, Keys.Control | Keys.Y);
				Assert.Single(prj.param_types);
				Assert.Equal(2, f.dataGridView.Rows.Count);
			});
			// closed after its undo and redo, the main window is rebuilt: the tab-page buttons stay above the tree
			Assert.True(((Control)Ui.Get(mf, "splitContainer1")).Top >= mf.topToolStripTabPageButtons.Bottom);
		});
	}

	// a zero factor, an empty or a duplicate type is refused
	[Fact]
	public unsafe void ParameterTableRefusesZeroFactorAndDuplicates()
	{
		Ui.Run(() =>
		{
			MELDANO.MainForm mf = Ui.NewMainForm();
			ModelProject prj = Module1.get_project(mf.rp_ptr);
			OpenParams(mf, f =>
			{
				TypeNewRow(f, "force", "N", "0", "0");
				var seen = Ui.Answering(() => ClickCell(f, f.dataGridView.Rows.Count - 1, 6), Ui.Press(DialogResult.OK));
				// A zero factor is refused with a message and nothing is added.
				Assert.Contains(seen, s => s.Contains("non-zero factor"));
				Assert.Empty(prj.param_types);

				TypeNewRow(f, "force", "N", "1", "0");
				ClickCell(f, f.dataGridView.Rows.Count - 1, 6);
				// "Force" counts as the existing "force", so the match ignores case.
				TypeNewRow(f, "Force", "kN", "1000", "0");
				seen = Ui.Answering(() => ClickCell(f, f.dataGridView.Rows.Count - 1, 6), Ui.Press(DialogResult.OK));
				Assert.Contains(seen, s => s.Contains("exists already"));
				Assert.Single(prj.param_types);

				// delete type, then close with the button cell current
				ClickCell(f, 0, 6);
				Assert.Empty(prj.param_types);
				f.dataGridView.CurrentCell = f.dataGridView.Rows[0].Cells[6];
			});
		});
	}

	// Renew licence: no server -> "cannot be verified"; the stand-in server -> its refusal; still unlicensed
	[Fact]
	public void RenewLicenceIsRefused()
	{
		Ui.Run(() =>
		{
			MELDANO.MainForm mf = Ui.NewMainForm();
			var seen = Ui.Answering(() => Ui.Call(mf, "renewLicensesToolStripMenuItem_Click"), Ui.Press(DialogResult.OK));
			Assert.Contains(seen, s => s.Contains("cannot be verified"));

			string script = System.IO.Path.Combine(RepoRoot(), "stubs", "licence_server.py");
			// Port 0 lets the OS pick a free port. The listener stops so the server can bind it.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			Process server = Process.Start(new ProcessStartInfo("python3", "\"" + script + "\" " + port) { UseShellExecute = false });
			// this run's "licence_server" setting, in the configuration ConfigurationManager has loaded (Mono reloads none)
			object sys = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			Configuration cfg = (Configuration)sys.GetType().GetProperty("Configuration", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sys);
			cfg.AppSettings.Settings.Add("licence_server", "http://127.0.0.1:" + port + "/");
			try
			{
				// Waits up to 5 s (50 × 100 ms) for the server to answer.
				for (int i = 0; i < 50 && !Module1.has_internet_access(); i++)
				{
					Thread.Sleep(100);
				}
				seen = Ui.Answering(() => Ui.Call(mf, "renewLicensesToolStripMenuItem_Click"), Ui.Press(DialogResult.OK));
				Assert.Contains(seen, s => s.Contains("licence refused"));
				Assert.False(mf.valid_license);
				Assert.False(mf.saveToolStripButton.Enabled);
			}
			finally
			{
				// The server is killed and the setting removed even when an assert fails, so later
				// tests see no server.
				server.Kill();
				server.WaitForExit();
				cfg.AppSettings.Settings.Remove("licence_server");
			}
		});
	}

	static string RepoRoot()
	{
		string d = AppDomain.CurrentDomain.BaseDirectory;
		// Walks up from the output folder to the one holding Galvovia.csproj, ending with null if
		// none has it.
		while (d != null && !System.IO.File.Exists(System.IO.Path.Combine(d, "Galvovia.csproj")))
		{
			// TrimEnd makes GetDirectoryName go up a level instead of only dropping a trailing
			// slash.
			d = System.IO.Path.GetDirectoryName(d.TrimEnd('/'));
		}
		return d;
	}

	// About, Privacy policy, Explain
	[Fact]
	public void AboutPrivacyAndExplainShowTheirTexts()
	{
		Ui.Run(() =>
		{
			MELDANO.MainForm mf = Ui.NewMainForm();
			var seen = Ui.Answering(() => Ui.Call(mf, "aboutToolStripMenuItem_Click"), Ui.Press(DialogResult.Cancel));
			Assert.Contains(seen, s => s.Contains("About Galvovia") && s.Contains("design rationale"));
			seen = Ui.Answering(() => Ui.Call(mf, "privacyPolicyToolStripMenuItem_Click"), Ui.Press(DialogResult.Cancel));
			Assert.Contains(seen, s => s.Contains("sends no project data"));

			Ui.Call(mf, "explainToolStripMenuItem_Click");
			Form ex = Application.OpenForms.Cast<Form>().Single(f => f is ShowObjectExplain);
			Assert.Contains("The project holds", Ui.TextOf(ex));
			Ui.All<Button>(ex).Single(b => b.Text == "Design problem").PerformClick();
			Assert.Contains("question a requirement raises", Ui.TextOf(ex));
			Label ir = Ui.All<Label>(ex).Single(l => l.Text.StartsWith("Option  →  sub-option"));
			// The integration-requirement path stays hidden until its button is pressed.
			Assert.False(ir.Visible);
			Ui.All<Button>(ex).Single(b => b.Text == "Integration req.").PerformClick();
			Assert.True(ir.Visible);
			// a new layout (resize) keeps the explanation shown
			ex.Width += 100;
			Application.DoEvents();
			Assert.Contains("brings with it", Ui.TextOf(ex));
			Assert.Equal(9, Ui.All<Button>(ex).Count(b => b is AppButton));
		});
	}
}
