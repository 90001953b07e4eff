using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class ModelFileTests
{
	private static unsafe ModelProject Project(MELDANO.MainForm mf)
	{
		return Module1.get_project(mf.rp_ptr);
	}

	// New replaces the project with an empty one
	[Fact]
	public void NewReplacesTheProject()
	{
		Ui.Run(() =>
		{
			MELDANO.MainForm mf = Ui.NewMainForm();
			Ui.Call(mf, "gateExampleToolStripMenuItem_Click");
			Assert.True(Project(mf).nodes.Count > 10);
			int panel = mf.mainPanel.BackColor.ToArgb();
			float size = mf.mainTreeView.Font.Size;
			Ui.Call(mf, "increaseFontToolStripButton_Click");
			GCM.panel_color = System.Drawing.Color.Black;
			mf.set_colors();
			Ui.Call(mf, "newToolStripMenuItem_Click");
			Assert.Single(Project(mf).nodes);
			Assert.Single(mf.mainTreeView.Nodes);
			// New restores the panel colour and tree font read at start, despite A+ and the black
			// panel.
			Assert.Equal(panel, mf.mainPanel.BackColor.ToArgb());
			Assert.Equal(size, mf.mainTreeView.Font.Size);
		});
	}

	// both examples hold every object kind
	[Fact]
	public void ExamplesHoldEveryKind()
	{
		Ui.Run(() =>
		{
			MELDANO.MainForm mf = Ui.NewMainForm();
			foreach (string item in new[] { "createExplainObjToolStripMenuItem_Click", "gateExampleToolStripMenuItem_Click" })
			{
				Ui.Call(mf, item);
				ModelProject prj = Project(mf);
				foreach (NodeKind k in Enum.GetValues(typeof(NodeKind)))
				{
					Assert.Contains(prj.nodes, n => n.kind == k);
				}
				// Every node's uid is unique within an example.
				Assert.Equal(prj.nodes.Count, prj.nodes.Select(n => n.uid).Distinct().Count());
			}
			// This holds for the gate example, the last one loaded.
			Assert.Contains(Project(mf).nodes, n => n.kind == NodeKind.Evidence && n.readiness_level > 0);
		});
	}

	// an edit undone and redone through Ctrl+Z / Ctrl+Y's handlers
	[Fact]
	public unsafe void EditIsUndoneAndRedone()
	{
		Ui.Run(() =>
		{
			MELDANO.MainForm mf = Ui.NewMainForm();
			ModelProject prj = Project(mf);
			ModelNode usy = Module1.add_node(prj, NodeKind.UserStory, prj);
			usy.description = "first";
			// There is one memento per state. Undo goes back to "first", then to before the story
			// existed.
			Module1.save_memento((MementoMixin*)prj.ptr, usy.node);
			usy.description = "second";
			Module1.save_memento((MementoMixin*)prj.ptr, usy.node);
			Ui.Call(mf, "undoButton_Click");
			Assert.Equal("first", Module1.find_uid(prj, usy.uid).description);
			// Undo updates the same node object in place.
			Assert.Same(usy, Module1.find_uid(prj, usy.uid));
			Ui.Call(mf, "undoButton_Click");
			Assert.Null(Module1.find_uid(prj, usy.uid));
			Ui.Call(mf, "undoButton_Click"); // nothing left to undo
			Ui.Call(mf, "redoButton_Click");
			Ui.Call(mf, "redoButton_Click");
			// Two redos bring back both steps.
			Assert.Equal("second", Module1.find_uid(prj, usy.uid).description);
			Assert.Equal(1, mf.mainTreeView.Nodes[0].GetNodeCount(true));
		});
	}

	// what the writer writes, Open reads back equal; the file stays locked; recent files list it
	[Fact]
	public unsafe void SavedProjectReopensEqualAndLocked()
	{
		Ui.Run(() =>
		{
			MELDANO.MainForm mf = Ui.NewMainForm();
			Ui.Call(mf, "gateExampleToolStripMenuItem_Click");
			ModelProject prj = Project(mf);
			prj.settings->zoom_lvl = 120;
			string before = Module1.project_to_xml(prj).OuterXml;
			string path = Path.Combine(Path.GetTempPath(), "gate_" + Guid.NewGuid() + ".gvp");
			Module1.write_project_file(mf.rp_ptr, path);
			Ui.Call(mf, "newToolStripMenuItem_Click");
			mf.open_file_path(path);
			Assert.Equal(before, Module1.project_to_xml(Project(mf)).OuterXml);
			// The opened file stays locked, so writing to it throws.
			Assert.Throws<IOException>(() => File.WriteAllText(path, "x"));
			Assert.Equal(path, MELDANO.MainForm.read_recent_files()[0]);
			// Closing releases the lock so the file can be deleted.
			Ui.Call(mf, "closeToolStripMenuItem_Click");
			File.Delete(path);
		});
	}

	// a file that is not a project gives an error box and leaves the project as it was
	[Fact]
	public unsafe void NonProjectFileIsRefused()
	{
		Ui.Run(() =>
		{
			MELDANO.MainForm mf = Ui.NewMainForm();
			Ui.Call(mf, "gateExampleToolStripMenuItem_Click");
			Project* rp = mf.rp_ptr;
			int count = Project(mf).nodes.Count;
			string path = Path.GetTempFileName();
			File.WriteAllText(path, "<html><body>not a project</body></html>");
			var seen = Ui.Answering(() => mf.open_file_path(path), Ui.Press(DialogResult.OK));
			Assert.Contains("could not be opened", seen.Single());
			// A failed open keeps the same project pointer, both in the form and in Module1.
			Assert.True(mf.rp_ptr == rp);
			Assert.Equal(count, Project(mf).nodes.Count);
			Assert.True(Module1.current_project == rp);
			File.Delete(path);
		});
	}

	// Save and Save As do nothing without a licence
	[Fact]
	public void SaveNeedsALicence()
	{
		Ui.Run(() =>
		{
			MELDANO.MainForm mf = Ui.NewMainForm();
			var seen = Ui.Answering(() => mf.save_to_file(true));
			// Not one dialog is shown.
			Assert.Empty(seen);
		});
	}
}
