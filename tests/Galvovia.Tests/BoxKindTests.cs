/*
 * xUnit tests for the handlers of the design problem, option, argument, evidence and requirement
 * boxes. They also cover the comments dialog, the related-objects window, the why tree and the
 * evidence review. Each test builds a main form and a sample project with Ui.Build and reaches its
 * nodes through fields such as p.req, p.dpr and p.opt. Dialogs are answered through Ui.Answering
 * with Ui.Press, Ui.Choose or Ui.Type. Most checks look at the model nodes and the project's
 * mementos rather than at pixels.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// evidence review, comments, related objects, show why and the other kinds' boxes through their own handlers
public unsafe class BoxKindTests
{
	/// <summary>
	/// One shared callback that presses OK, used wherever a message box has to be dismissed.
	/// </summary>
	static Action<Form> Ok = Ui.Press(DialogResult.OK);

	[Fact]
	public void DesignProblemParentsOptionsAndAiClipboard()
	{
		Ui.Run(() =>
		{
			var mf = Ui.NewMainForm();
			var p = Ui.Build(mf);
			// Choosing entry 0 gives the design problem a second parent; removing entry 0 must
			// leave only req3.
			Ui.Answering(() => Ui.Call(Ui.Box(p.dpr), "MenuItemAddParentReq_Click"), Ui.Choose(0));
			Assert.Equal(2, p.dpr.parents.Count);
			Ui.Answering(() => Ui.Call(Ui.Box(p.dpr), "MenuItemRemoveParentReq_Click"), Ui.Choose(0));
			Assert.Equal(new[] { p.req3 }, p.dpr.parents);
			Ui.Answering(() => Ui.Call(Ui.Box(p.dpr), "MenuItemAddChildOption_Click"), Ui.Type("valve"));
			Assert.Contains(p.dpr.children, c => c.name == "valve");
			Ui.Call(Ui.Box(p.dpr), "MenuItemAIpromptOnClipboard_Click");
			Assert.Contains("one option per line", Clipboard.GetText());
			// The answer holds an empty line and a dashed line; the test expects "piston pump"
			// without the dash and four options in all.
			Clipboard.SetText("gear pump\n\n- piston pump\n");
			Ui.Call(Ui.Box(p.dpr), "MenuItemAIanswerFromClipboard_Click");
			Assert.Contains(p.dpr.children, c => c.name == "piston pump");
			Assert.Equal(4, Module1.children_of_kind(p.dpr, NodeKind.Option).Count);
		});
	}

	[Fact]
	public void OptionSubjectSubOptionsIntegrationRequirementsArguments()
	{
		Ui.Run(() =>
		{
			var mf = Ui.NewMainForm();
			var p = Ui.Build(mf);
			int mementos = p.prj.mementos.Count;
			// Cancel must leave the memento count unchanged.
			Ui.Answering(() => Ui.Call(Ui.Box(p.opt), "MenuItemChangeSubject_Click"), Ui.Press(DialogResult.Cancel));
			Assert.Equal(mementos, p.prj.mementos.Count);
			Ui.Answering(() => Ui.Call(Ui.Box(p.opt), "MenuItemChangeSubject_Click"), Ui.Type("electric"));
			Assert.Equal("electric", p.opt.name);
			Ui.Answering(() => Ui.Call(Ui.Box(p.opt), "MenuItemAddSubOption_Click"), Ui.Type("motor"));
			Ui.Call(Ui.Box(p.opt), "MenuItemAddSubOptIntReq_Click");
			Ui.Call(Ui.Box(p.opt), "MenuItemAddDprIntReq_Click");
			Ui.Answering(() => Ui.Call(Ui.Box(p.opt), "MenuItemAddChildArgument_Click"), Ui.Type("cheap"));
			Ui.Answering(() => Ui.Call(Ui.Box(p.opt), "MenuItemAddChildArguments_Click"), Ui.Type("quiet\nsmall\n"));
			Assert.Contains(p.opt.children, c => c.kind == NodeKind.Option && c.name == "motor");
			// The two integration requirements must carry int_req_kind 1 and 2, in the order they
			// were added.
			Assert.Equal(new[] { 1, 2 }, Module1.children_of_kind(p.opt, NodeKind.Requirement).Select(r => r.int_req_kind));
			// The empty remark belongs to an argument that existed before these steps; the
			// multi-line answer must add one argument per non-empty line.
			Assert.Equal(new[] { "", "cheap", "quiet", "small" }, Module1.children_of_kind(p.opt, NodeKind.Argument).Select(a => a.remark));
			Assert.True(p.prj.mementos.Count > mementos + 5);
		});
	}

	[Fact]
	public void ArgumentValidatesLinksEvidenceRequirements()
	{
		Ui.Run(() =>
		{
			var mf = Ui.NewMainForm();
			var p = Ui.Build(mf);
			Ui.Answering(() => Ui.Call(Ui.Box(p.arg), "MenuItemEditValidates_Click"), Ui.Type("flow rate"));
			Assert.Equal("flow rate", p.arg.validates);
			Ui.Call(Ui.Box(p.arg), "MenuItemAddReq_Click");
			Ui.Call(Ui.Box(p.arg), "MenuItemAddGoal_Click");
			Assert.Single(p.arg.children, c => c.is_goal);
			// req2 has no other parent: unlinking is refused
			Ui.Answering(() => Ui.Call(Ui.Box(p.arg), "MenuItemUnlinkChildReq_Click"), Ui.Choose(0), Ok);
			Assert.Contains(p.req2, p.arg.children);
			Ui.Answering(() => Ui.Call(Ui.Box(p.arg), "MenuItemLinkToExistReq_Click"), Ui.Choose(0));
			// Linking an existing requirement gives it a second parent.
			Assert.Contains(p.arg.children, c => c.kind == NodeKind.Requirement && c.parents.Count == 2);
			Ui.Answering(() => Ui.Call(Ui.Box(p.arg), "MenuItemAddEv_Click"), Ui.Type("test report"));
			ModelNode ev2 = p.arg.children.Last();
			Assert.Equal("test report", ev2.remark);
			// An evidence node made under p.req, so it can be offered for linking.
			ModelNode other = Module1.add_node(p.prj, NodeKind.Evidence, p.req);
			Ui.Answering(() => Ui.Call(Ui.Box(p.arg), "MenuItemLinkEv_Click"), Ui.Choose(0));
			Assert.Contains(other, p.arg.children);
			// Entry 2 unlinks it again, and it must keep exactly one parent.
			Ui.Answering(() => Ui.Call(Ui.Box(p.arg), "MenuItemUnlinkEv_Click"), Ui.Choose(2));
			Assert.DoesNotContain(other, p.arg.children);
			Assert.Single(other.parents);
		});
	}

	[Fact]
	public void EvidenceReadinessReferenceAndText()
	{
		Ui.Run(() =>
		{
			var mf = Ui.NewMainForm();
			var p = Ui.Build(mf);
			objBox bx = Ui.Box(p.evd);
			bool combo_focused = false;
			// The callback records whether the validity dialog opened with its combo box focused,
			// then chooses level 6.
			Ui.Answering(() => ((Button)Ui.Get(bx, "validityButton")).PerformClick(), f => { combo_focused = f.ActiveControl is ComboBox; Ui.Choose(6)(f); });
			Assert.True(combo_focused);
			Assert.Equal(6, p.evd.readiness_level);
			Ui.Answering(() => Ui.Call(Ui.Box(p.evd), "MenuItemChangeReadinessLvl_Click"), Ui.Choose(3));
			Assert.Equal(3, p.evd.readiness_level);
			Ui.Answering(() => Ui.Call(Ui.Box(p.evd), "MenuItemChangeRef_Click"), Ui.Type("doc 17"));
			Assert.Equal("doc 17", Module1.get_reference_data(p.evd).text);
			// A second reference edit must change the one project reference rather than add
			// another.
			Ui.Answering(() => Ui.Call(Ui.Box(p.evd), "MenuItemChangeRef_Click"), Ui.Type("doc 18"));
			Assert.Single(p.prj.references);
			Assert.Equal("doc 18", p.prj.references[0].text);
			Ui.Answering(() => Ui.Call(Ui.Box(p.evd), "objBoxEVD_DoubleClick"), Ui.Type("bench test"));
			Assert.Equal("bench test", p.evd.remark);
		});
	}

	[Fact]
	public void CommentsAreAddedEditedAndDeleted()
	{
		Ui.Run(() =>
		{
			var mf = Ui.NewMainForm();
			var p = Ui.Build(mf);
			objBox bx = Ui.Box(p.req);
			// The comment button's mouse handler is called directly with a left click.
			bx.cbn_mc(bx, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));   // the box's comment button
			var dia = Application.OpenForms.OfType<objComments>().Single();
			((TextBox)Ui.Get(dia, "newCommentTextBox")).Text = "check units";
			Ui.Call(dia, "OnAddClick");
			Assert.Equal("check units", p.req.comments.Single().text);
			((TextBox)Ui.Get(dia, "newCommentTextBox")).Text = "second";
			Ui.Call(dia, "OnAddClick");
			// the first comment edited in its box, the second deleted
			Ui.All<TextBox>(dia).Single(t => t.Text == "check units").Text = "check SI units";
			// The second comment's delete button is found by its Tag, 1.
			var del = Ui.All<Button>(dia).First(b => b.Tag is int i && i == 1);
			Ui.Call(dia, "OnDeleteClick", del, EventArgs.Empty);
			Assert.Equal("check SI units", p.req.comments.Single().text);
			dia.Close();
		});
	}

	[Fact]
	public void RelatedObjectsAndWhyTreeShowBoxes()
	{
		Ui.Run(() =>
		{
			var mf = Ui.NewMainForm();
			var p = Ui.Build(mf);
			objBox bx = Ui.Box(p.opt);
			Ui.Call(bx, "MenuItemShowRelatedObj_Click");
			ShowRelatedObjects sro = mf.rel_obj_forms.Single();
			var old_boxes = Ui.All<objBox>(sro).ToList();
			Ui.Answering(() => Ui.Call(Ui.Box(p.opt), "MenuItemAddChildArgument_Click"), Ui.Type("light"));
			// updated with the main panel: the design problem above the option's box, both arguments below it
			var tops = Ui.All<objBox>(sro).ToLookup(b => Module1.get_node(b.repr_node).kind, b => b.Top);
			int y = tops[NodeKind.Option].Single();
			Assert.True(tops[NodeKind.DesignProblem].Single() < y && tops[NodeKind.Argument].Count(t => t > y) == 2 && tops.Count == 3);
			// the boxes an update replaces are freed
			Assert.All(old_boxes, b => Assert.True(b.IsDisposed));
			// A+ frees the old fonts: the window draws with the new ones
			Ui.Call(mf, "increaseFontToolStripButton_Click");
			// Drawing the window to a bitmap must succeed with the fonts made after A+.
			sro.DrawToBitmap(new System.Drawing.Bitmap(sro.Width, sro.Height), new System.Drawing.Rectangle(0, 0, sro.Width, sro.Height));
			int boxes = 0;
			Ui.Answering(() => Ui.Call(Ui.Box(p.req2), "MenuItemShowWhy_Click"),
				f => { boxes = Ui.All<objBox>(f).Count(); f.DialogResult = DialogResult.Cancel; });
			Assert.Equal(8, boxes);   // req2 arg opt dpr req man usy prj
			// also when the option itself is deleted
			old_boxes = Ui.All<objBox>(sro).ToList();
			// Deleting the option must rebuild the window and free the boxes it showed before.
			Ui.Answering(() => Ui.Call(Ui.Box(p.opt), "MenuItemDelete_Click"), Ui.Press(DialogResult.Yes));
			Assert.All(old_boxes, b => Assert.True(b.IsDisposed));
			sro.Close();
			// Closing the window must remove it from rel_obj_forms.
			Assert.Empty(mf.rel_obj_forms);
		});
	}

	[Fact]
	public void EvidenceReviewListsLevelsAgainstTheMandate()
	{
		Ui.Run(() =>
		{
			var mf = Ui.NewMainForm();
			// Before Build the project has no mandate, so the review shows only a single message.
			Assert.Contains("No Mandate can be found", Ui.Answering(() => Ui.Call(mf, "reviewEvidenceToolStripMenuItem_Click"), Ok).Single());
			var p = Ui.Build(mf);
			// With mandate level 4 and evidence at 2 and 5, columns 3 and 4 must read
			// "2:below,5:meets".
			p.man.readiness_level = 4;
			p.evd.readiness_level = 2;
			Module1.add_node(p.prj, NodeKind.Evidence, p.req).readiness_level = 5;
			string verdicts = "";
			Ui.Answering(() => Ui.Call(mf, "reviewEvidenceToolStripMenuItem_Click"), f =>
			{
				DataGridView g = ((ShowEvidenceReview)f).grid;
				verdicts = string.Join(",", g.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[3].Value + ":" + r.Cells[4].Value));
				f.DialogResult = DialogResult.Cancel;
			});
			Assert.Equal("2:below,5:meets", verdicts);
		});
	}
}
