/*
 * Drives the main form through the Ui helper to check what each view shows: the six tab buttons
 * against the node kinds each must display, the hide_children switch, the node tree and a
 * selection kept across a rebuild, the find result window and its no-match message, and the zoom
 * and font buttons with their limits. Each test runs its body inside Ui.Run on a fresh main form.
 * The form is filled from the gate example or from Ui.Build, and private handlers are reached by
 * name through Ui.Call.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public unsafe class ViewTests
{
	// each tab button shows its own kinds of the gate example; V shows every node, each with an arrow from its parent,
	// no two parents' lines on one segment and no arrow where a box's lines leave it
	[Fact]
	public void EveryTabShowsItsOwnView()
	{
		Ui.Run(() =>
		{
			var mf = Ui.NewMainForm();
			Ui.Call(mf, "gateExampleToolStripMenuItem_Click");
			// Calls new_option on the first option that has an option among its parents, adding
			// one more node before the views are compared.
			Module1.new_option(Module1.get_project(mf.rp_ptr).nodes.First(n => n.kind == NodeKind.Option && n.parents.Any(p => p.kind == NodeKind.Option)), "stiffer spring");
			// kinds[i] lists the node kinds tab i must show; both sides are sorted, so listing
			// order does not matter.
			NodeKind[][] kinds = {
				new[] { NodeKind.Project, NodeKind.UserStory, NodeKind.Mandate, NodeKind.Requirement },
				new[] { NodeKind.Requirement, NodeKind.DesignProblem, NodeKind.Option },
				new[] { NodeKind.Option, NodeKind.Requirement, NodeKind.Argument },
				new[] { NodeKind.Argument, NodeKind.Requirement, NodeKind.Evidence },
				new[] { NodeKind.Requirement },
				new[] { NodeKind.UserStory, NodeKind.Mandate, NodeKind.Requirement, NodeKind.DesignProblem, NodeKind.Option, NodeKind.Argument, NodeKind.Evidence } };
			for (int i = 0; i < 6; i++)
			{
				mf.topToolStripTabPageButtons.buttons[i].PerformClick();
				Control.ControlCollection cs = mf.mainScrollPanel.Controls;
				var shown = cs.OfType<objBox>().Select(b => Module1.get_node(b.repr_node)).ToList();
				// Distinct collapses repeats, so a tab with several requirements still matches a
				// single Requirement entry.
				Assert.Equal(kinds[i].OrderBy(k => k), shown.Select(n => n.kind).Distinct().OrderBy(k => k));
				Assert.True(cs.OfType<ArrowHead>().Any() && cs.OfType<AppPanel>().Any(), "tab " + i);
				if (i == 5)
				{
					var all = Module1.get_project(mf.rp_ptr).nodes.Where(n => n.kind != NodeKind.Project).Select(n => n.uid);
					Assert.Equal(all.OrderBy(u => u), shown.Select(n => n.uid).Distinct().OrderBy(u => u));
					// One arrowhead per shown box but one: with 12 boxes there must be exactly 11
					// arrows.
					Assert.Equal(shown.Count - 1, cs.OfType<ArrowHead>().Count());
					var lines = cs.OfType<AppPanel>().Select(p => p.Bounds).Distinct().ToList();
					// Width greater than height counts as horizontal; two distinct line panels of
					// the same orientation at different locations must not overlap, which would
					// put two parents' lines on one segment.
					Assert.DoesNotContain(lines, a => lines.Any(b => a.Location != b.Location && a.IntersectsWith(b) && (a.Width > a.Height) == (b.Width > b.Height)));
					// get_rh_pt is taken as the point where a box's lines leave it, and no
					// arrowhead may cover that point.
					Assert.DoesNotContain(cs.OfType<ArrowHead>(), a => cs.OfType<objBox>().Any(b => a.Bounds.Contains(b.get_rh_pt())));
				}
			}
		});
	}

	[Fact]
	public void HiddenChildrenAreNotShown()
	{
		Ui.Run(() =>
		{
			var mf = Ui.NewMainForm();
			ModelProject prj = Ui.Build(mf).prj;
			mf.populate_projectPanel(false);
			int all = mf.mainScrollPanel.Controls.OfType<objBox>().Count();
			prj.hide_children = true;
			mf.populate_projectPanel(false);
			// The Ui.Build project shows five boxes, and with hide_children set only one remains.
			Assert.Equal(5, all);
			Assert.Single(mf.mainScrollPanel.Controls.OfType<objBox>());
		});
	}

	[Fact]
	public void TreeListsEveryNodeAndKeepsSelection()
	{
		Ui.Run(() =>
		{
			var mf = Ui.NewMainForm();
			ModelProject prj = Ui.Build(mf).prj;
			// One tree entry per project node, the Project node included.
			Assert.Equal(prj.nodes.Count, mf.allNodes.Count);
			Assert.Contains(mf.allNodes, tn => tn.Text.Contains("pump"));
			ModelNode req = prj.nodes.First(n => n.kind == NodeKind.Requirement);
			mf.select_node_with_uid(Module1.make_wstring(req.uid));
			// The selection must survive the rebuild as exactly one entry whose text carries the
			// requirement's uid.
			mf.rebuild_mainform_after_undo_or_redo();
			Assert.Single(mf.selectedNodes);
			Assert.Contains(req.uid, mf.selectedNodes[0].Text);
			// A uid with no node gives null.
			Assert.Null(mf.get_from_all_nodes(Module1.make_wstring("REQ-999")));
		});
	}

	[Fact]
	public void FindListsMatchesAndSaysWhenNone()
	{
		Ui.Run(() =>
		{
			var mf = Ui.NewMainForm();
			Ui.Build(mf);
			// one match (closed with Close) and the gate example's nine (closed with Escape): whole boxes, Close in the window
			foreach (var find in new[] { Tuple.Create("PUMP", 1), Tuple.Create("gate", 9) })
			{
				// Ui.Type supplies the search text while the click runs; "PUMP" still finds the
				// "pump" node.
				Ui.Answering(() => Ui.Call(mf, "findButton_Click"), Ui.Type(find.Item1));
				Form res = mf.search_res_form;
				Assert.Equal(find.Item2, Ui.All<objBox>(res).Count());
				// Each result box must fit within its parent's height, and that parent within the
				// window's client area, so no box is clipped.
				Assert.All(Ui.All<objBox>(res), b => Assert.True(b.Bottom <= b.Parent.ClientSize.Height && res.ClientRectangle.Contains(b.Parent.Bounds)));
				Button close = Ui.All<AppButton>(res).Single();
				Assert.True(res.ClientRectangle.Contains(close.Bounds));
				if (find.Item2 == 1)
				{
					close.PerformClick();
				}
				else
				{
					Ui.Call(res, "OnFormKeyDown", res, new KeyEventArgs(Keys.Escape));
				}
				Application.DoEvents();
				Assert.Null(mf.search_res_form);
				// Loads the gate example after the first pass, so the "gate" search runs against
				// it and finds nine.
				Ui.Call(mf, "gateExampleToolStripMenuItem_Click");
			}
			// With no match, a message box is answered with OK; seen holds the texts shown, and no
			// result window may stay open.
			var seen = Ui.Answering(() => Ui.Call(mf, "findButton_Click"), Ui.Type("nothing-like-this"), Ui.Press(DialogResult.OK));
			Assert.Contains(seen, s => s.Contains("No object matches"));
			Assert.Null(mf.search_res_form);
		});
	}

	[Fact]
	public void FontAndZoomChangeBoxesAndStopAtLimits()
	{
		Ui.Run(() =>
		{
			var mf = Ui.NewMainForm();
			ModelProject prj = Ui.Build(mf).prj;
			int w0 = GCM.w_box;
			Ui.Call(mf, "zoomInToolStripButton_Click");
			// One zoom-in step from the start moves zoom_lvl to 110, widens GCM.w_box and marks
			// the project unsaved.
			Assert.Equal(110, prj.settings->zoom_lvl);
			Assert.True(GCM.w_box > w0);
			Assert.False(mf.is_saved);
			// Thirty more steps overshoot, so zoom must stop at 200 and the button must be
			// disabled.
			for (int i = 0; i < 30; i++) Ui.Call(mf, "zoomInToolStripButton_Click");
			Assert.Equal(200, prj.settings->zoom_lvl);
			Assert.False(mf.zoomInToolStripButton.Enabled);
			// A- and Zoom- down to where the boxes are still drawn, in both orders
			foreach (var order in new[] { new[] { "zoomOut", "decreaseFont", "12 50" }, new[] { "decreaseFont", "zoomOut", "8 80" } })
			{
				Ui.Call(mf, "zoomResetToolStripButton_Click");
				// i / 30 picks order[0] for the first 30 calls and order[1] for the next 30,
				// pressing each button past its limit in turn.
				for (int i = 0; i < 60; i++) Ui.Call(mf, order[i / 30] + "ToolStripButton_Click");
				// The end state depends on order: zooming out first ends at font 12 and zoom 50,
				// shrinking the font first ends at 8 and 80.
				Assert.Equal(order[2], prj.settings->base_font_size + " " + prj.settings->zoom_lvl);
				Assert.False(mf.decreaseFontToolStripButton.Enabled || mf.zoomOutToolStripButton.Enabled);
				objBox bx = mf.mainScrollPanel.Controls.OfType<objBox>().First();
				// Drawing a box at these lowest settings must not throw.
				bx.DrawToBitmap(new System.Drawing.Bitmap(bx.Width, bx.Height), bx.ClientRectangle);
			}
			Assert.True(GCM.w_box < w0);
			for (int i = 0; i < 30; i++) Ui.Call(mf, "increaseFontToolStripButton_Click");
			// The font size stops at 24.
			Assert.Equal(24, prj.settings->base_font_size);
			Assert.False(mf.increaseFontToolStripButton.Enabled);
		});
	}
}
