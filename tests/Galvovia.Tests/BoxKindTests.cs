using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// jobs 13, 16 (comments, related objects), 20 (show why), 21 .. 24 through the boxes' own handlers
public unsafe class BoxKindTests
{
	class P
	{
		public ModelProject prj;
		public ModelNode usy, man, req, req3, dpr, opt, arg, req2, evd;
	}

	static P Build(MELDANO.MainForm mf)
	{
		P p = new P();
		p.prj = Module1.get_project(mf.rp_ptr);
		p.usy = Module1.add_node(p.prj, NodeKind.UserStory, p.prj);
		p.man = Module1.add_node(p.prj, NodeKind.Mandate, p.usy);
		p.req = Module1.add_node(p.prj, NodeKind.Requirement, p.man);
		p.req.subject = "pump";
		p.req3 = Module1.add_node(p.prj, NodeKind.Requirement, p.man);
		p.dpr = Module1.add_node(p.prj, NodeKind.DesignProblem, p.req);
		p.opt = Module1.add_node(p.prj, NodeKind.Option, p.dpr);
		p.arg = Module1.add_node(p.prj, NodeKind.Argument, p.opt);
		p.req2 = Module1.add_node(p.prj, NodeKind.Requirement, p.arg);
		p.evd = Module1.add_node(p.prj, NodeKind.Evidence, p.arg);
		mf.populate_mainTreeView();
		mf.populate_mainPanel(false);
		return p;
	}

	static objBox Box(ModelNode n)
	{
		return Helpers.create_obj_box(n.node, GCM.mf.mainScrollPanel, GCM.w_box, GCM.h_box, 10, 10);
	}

	static object Get(object o, string field)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			if (f != null)
			{
				return f.GetValue(o);
			}
		}
		throw new MissingFieldException(field);
	}

	static void Call(object o, string name, object sender = null)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (m != null)
			{
				m.Invoke(o, m.GetParameters().Length == 0 ? null : new object[] { sender ?? o, EventArgs.Empty });
				return;
			}
		}
		throw new MissingMethodException(name);
	}

	static Action<Form> Ok = Ui.Press(DialogResult.OK);

	[Fact]
	public void design_problem_parents_options_and_ai_clipboard()
	{
		Ui.Run(() =>
		{
			var mf = Ui.NewMainForm();
			P p = Build(mf);
			// the last parent requirement is kept
			Ui.Answering(() => Call(Box(p.dpr), "MenuItemRemoveParentReq_Click"), Ui.Choose(0), Ok);
			Assert.Single(p.dpr.parents);
			Ui.Answering(() => Call(Box(p.dpr), "MenuItemAddParentReq_Click"), Ui.Choose(0));
			Assert.Equal(2, p.dpr.parents.Count);
			Ui.Answering(() => Call(Box(p.dpr), "MenuItemRemoveParentReq_Click"), Ui.Choose(0));
			Assert.Equal(new[] { p.req3 }, p.dpr.parents);
			Ui.Answering(() => Call(Box(p.dpr), "MenuItemAddChildOption_Click"), Ui.Type("valve"));
			Assert.Contains(p.dpr.children, c => c.name == "valve");
			Call(Box(p.dpr), "MenuItemAIpromptOnClipboard_Click");
			Assert.Contains("one option per line", Clipboard.GetText());
			Clipboard.SetText("gear pump\n\n- piston pump\n");
			Call(Box(p.dpr), "MenuItemAIanswerFromClipboard_Click");
			Assert.Contains(p.dpr.children, c => c.name == "piston pump");
			Assert.Equal(4, Module1.children_of_kind(p.dpr, NodeKind.Option).Count);
			Clipboard.Clear();
			var seen = Ui.Answering(() => Call(Box(p.dpr), "MenuItemAIanswerFromClipboard_Click"), Ok);
			Assert.Contains("Warning", seen.Single());
			Assert.Equal(4, Module1.children_of_kind(p.dpr, NodeKind.Option).Count);
		});
	}

	[Fact]
	public void option_subject_sub_options_integration_requirements_arguments()
	{
		Ui.Run(() =>
		{
			var mf = Ui.NewMainForm();
			P p = Build(mf);
			int mementos = p.prj.mementos.Count;
			Ui.Answering(() => Call(Box(p.opt), "MenuItemChangeSubject_Click"), Ui.Press(DialogResult.Cancel));
			Assert.Equal(mementos, p.prj.mementos.Count);
			Ui.Answering(() => Call(Box(p.opt), "MenuItemChangeSubject_Click"), Ui.Type("  "), Ok);
			Assert.Equal("", p.opt.name);
			Ui.Answering(() => Call(Box(p.opt), "MenuItemChangeSubject_Click"), Ui.Type("electric"));
			Assert.Equal("electric", p.opt.name);
			Ui.Answering(() => Call(Box(p.opt), "MenuItemAddSubOption_Click"), Ui.Type("motor"));
			Call(Box(p.opt), "MenuItemAddSubOptIntReq_Click");
			Call(Box(p.opt), "MenuItemAddDprIntReq_Click");
			Ui.Answering(() => Call(Box(p.opt), "MenuItemAddChildArgument_Click"), Ui.Type("cheap"));
			Ui.Answering(() => Call(Box(p.opt), "MenuItemAddChildArguments_Click"), Ui.Type("quiet\nsmall\n"));
			Assert.Contains(p.opt.children, c => c.kind == NodeKind.Option && c.name == "motor");
			Assert.Equal(new[] { 1, 2 }, Module1.children_of_kind(p.opt, NodeKind.Requirement).Select(r => r.int_req_kind));
			Assert.Equal(new[] { "", "cheap", "quiet", "small" }, Module1.children_of_kind(p.opt, NodeKind.Argument).Select(a => a.remark));
			Assert.True(p.prj.mementos.Count > mementos + 5);
		});
	}

	[Fact]
	public void argument_validates_links_evidence_requirements()
	{
		Ui.Run(() =>
		{
			var mf = Ui.NewMainForm();
			P p = Build(mf);
			Ui.Answering(() => Call(Box(p.arg), "MenuItemEditValidates_Click"), Ui.Type("flow rate"));
			Assert.Equal("flow rate", p.arg.validates);
			Call(Box(p.arg), "MenuItemAddReq_Click");
			Call(Box(p.arg), "MenuItemAddGoal_Click");
			Assert.Single(p.arg.children, c => c.is_goal);
			// req2 has no other parent: unlinking is refused
			Ui.Answering(() => Call(Box(p.arg), "MenuItemUnlinkChildReq_Click"), Ui.Choose(0), Ok);
			Assert.Contains(p.req2, p.arg.children);
			Ui.Answering(() => Call(Box(p.arg), "MenuItemLinkToExistReq_Click"), Ui.Choose(0));
			Assert.Contains(p.arg.children, c => c.kind == NodeKind.Requirement && c.parents.Count == 2);
			Ui.Answering(() => Call(Box(p.arg), "MenuItemAddEv_Click"), Ui.Type("test report"));
			ModelNode ev2 = p.arg.children.Last();
			Assert.Equal("test report", ev2.remark);
			ModelNode other = Module1.add_node(p.prj, NodeKind.Evidence, p.req);
			Ui.Answering(() => Call(Box(p.arg), "MenuItemLinkEv_Click"), Ui.Choose(0));
			Assert.Contains(other, p.arg.children);
			Ui.Answering(() => Call(Box(p.arg), "MenuItemUnlinkEv_Click"), Ui.Choose(2));
			Assert.DoesNotContain(other, p.arg.children);
			Assert.Single(other.parents);
		});
	}

	[Fact]
	public void evidence_readiness_reference_and_text()
	{
		Ui.Run(() =>
		{
			var mf = Ui.NewMainForm();
			P p = Build(mf);
			objBox bx = Box(p.evd);
			Ui.Answering(() => ((Button)Get(bx, "validityButton")).PerformClick(), Ui.Choose(6));
			Assert.Equal(6, p.evd.readiness_level);
			Ui.Answering(() => Call(Box(p.evd), "MenuItemChangeReadinessLvl_Click"), Ui.Choose(3));
			Assert.Equal(3, p.evd.readiness_level);
			Ui.Answering(() => Call(Box(p.evd), "MenuItemChangeRef_Click"), Ui.Type("doc 17"));
			Assert.Equal("doc 17", Module1.get_reference_data(p.evd).text);
			Ui.Answering(() => Call(Box(p.evd), "MenuItemChangeRef_Click"), Ui.Type("doc 18"));
			Assert.Single(p.prj.references);
			Assert.Equal("doc 18", p.prj.references[0].text);
			Ui.Answering(() => Call(Box(p.evd), "objBoxEVD_DoubleClick"), Ui.Type("bench test"));
			Assert.Equal("bench test", p.evd.remark);
		});
	}

	[Fact]
	public void comments_are_added_edited_and_deleted()
	{
		Ui.Run(() =>
		{
			var mf = Ui.NewMainForm();
			P p = Build(mf);
			objBox bx = Box(p.req);
			bx.cbn_mc(bx, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));   // the box's comment button
			var dia = Application.OpenForms.OfType<objComments>().Single();
			((TextBox)Get(dia, "newCommentTextBox")).Text = "check units";
			Call(dia, "OnAddClick");
			Assert.Equal("check units", p.req.comments.Single().text);
			((TextBox)Get(dia, "newCommentTextBox")).Text = "second";
			Call(dia, "OnAddClick");
			// the first comment edited in its box, the second deleted
			Ui.All<TextBox>(dia).Single(t => t.Text == "check units").Text = "check SI units";
			var del = Ui.All<Button>(dia).First(b => b.Tag is int i && i == 1);
			Call(dia, "OnDeleteClick", del);
			Assert.Equal("check SI units", p.req.comments.Single().text);
			dia.Close();
		});
	}

	[Fact]
	public void related_objects_and_why_tree_show_boxes()
	{
		Ui.Run(() =>
		{
			var mf = Ui.NewMainForm();
			P p = Build(mf);
			objBox bx = Box(p.opt);
			Call(bx, "MenuItemShowRelatedObj_Click");
			ShowRelatedObjects sro = mf.rel_obj_forms.Single();
			Assert.Equal(2, sro.related_box_count);   // the design problem above, the argument below
			Ui.Answering(() => Call(Box(p.opt), "MenuItemAddChildArgument_Click"), Ui.Type("light"));
			Assert.Equal(3, sro.related_box_count);   // updated with the main panel
			sro.Close();
			Assert.Empty(mf.rel_obj_forms);
			int boxes = 0;
			Ui.Answering(() => Call(Box(p.req2), "MenuItemShowWhy_Click"),
				f => { boxes = ((ShowTreeElTree)f).box_count; f.DialogResult = DialogResult.Cancel; });
			Assert.Equal(8, boxes);   // req2 arg opt dpr req man usy prj
		});
	}

	[Fact]
	public void evidence_review_lists_levels_against_the_mandate()
	{
		Ui.Run(() =>
		{
			var mf = Ui.NewMainForm();
			P p = Build(mf);
			p.man.readiness_level = 4;
			p.evd.readiness_level = 2;
			Module1.add_node(p.prj, NodeKind.Evidence, p.req).readiness_level = 5;
			string verdicts = "";
			Ui.Answering(() => Call(mf, "reviewEvidenceToolStripMenuItem_Click"), f =>
			{
				DataGridView g = ((ShowEvidenceReview)f).grid;
				verdicts = string.Join(",", g.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[3].Value + ":" + r.Cells[4].Value));
				f.DialogResult = DialogResult.Cancel;
			});
			Assert.Equal("2:below,5:meets", verdicts);
		});
	}
}
