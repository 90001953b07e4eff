using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// the base box menu, project, user story, mandate, requirement and verb/cap/param boxes
public unsafe class BoxTests
{
	static void Click(ModelNode n, string handler)
	{
		Ui.Call(Ui.Box(n), handler);
	}

	/// <summary>
	/// Runs the handler, answers its dialogs in order and returns the texts they showed, joined by
	/// "|".
	/// </summary>
	static string Ask(ModelNode bx, string handler, params Action<Form>[] answers)
	{
		return string.Join("|", Ui.Answering(() => Click(bx, handler), answers));
	}

	static Action<Form> OK = Ui.Press(DialogResult.OK);

	[Fact]
	public void EveryBoxMenu()
	{
		Ui.Run(() =>
		{
			var mf = Ui.NewMainForm();
			var p = Ui.Build(mf);
			Assert.Contains(mf.mainScrollPanel.Controls.OfType<objBox>(), b => b is objBoxPRJ);
			ModelNode bx = p.usy;
			// Design-problem boxes show no validity button; mandate boxes do.
			Assert.False(Ui.Box(p.dpr).validityButton.Visible);
			Assert.True(Ui.Box(p.man).validityButton.Visible);
			objBox rb = Ui.Box(bx);
			Ui.Call(rb.content_txt_box, "OnMouseClick", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
			// The menu opens at the click point, in screen coordinates.
			Assert.Equal(rb.content_txt_box.PointToScreen(new Point(5, 5)), rb.contextMenu.Bounds.Location);
			rb.contextMenu.Close();
			Click(bx, "MenuItemCopyText_Click");
			Assert.Equal(Module1.get_node_text(p.usy), Clipboard.GetText());
			Click(bx, "MenuItemSelectObj_Click");
			Assert.Single(mf.selectedNodes);
			Click(bx, "MenuItemDeSelectObj_Click");
			Assert.Empty(mf.selectedNodes);
			Ask(bx, "MenuItemModifyTooltip_Click", Ui.Type("a tip"));
			Assert.Equal("a tip", p.usy.tooltip);
			Assert.Contains(p.usy.uid, Ask(bx, "MenuItemShowUID_Click", OK));
			Click(bx, "MenuItemHideShowNodes_Click");
			Assert.True(p.usy.hide_children);
			// The project box refuses deletion and only shows a message.
			Assert.Contains("cannot be deleted", Ask(p.prj, "MenuItemDelete_Click", OK));
			objBox b = Ui.Box(bx);
			Ask(bx, "MenuItemDelete_Click", Ui.Press(DialogResult.No));
			Assert.True(b.is_alive());
			Ask(bx, "MenuItemDelete_Click", Ui.Press(DialogResult.Yes));
			Assert.False(b.is_alive());
			// Deleting the user story takes everything Build made below it, leaving only the
			// project.
			Assert.Equal(new[] { NodeKind.Project }, p.prj.nodes.Select(n => n.kind).ToArray());
		});
	}

	[Fact]
	public void ProjectBox()
	{
		Ui.Run(() =>
		{
			var mf = Ui.NewMainForm();
			var p = Ui.Build(mf);
			ModelNode bx = p.prj;
			Ask(bx, "MenuItemChangeName_Click", Ui.Type("Pump"));
			Assert.Equal("Pump", p.prj.name);
			// A name made only of spaces is refused with the empty-text message.
			Assert.Contains(GCM.empty_text_txt, Ask(bx, "MenuItemChangeName_Click", Ui.Type("  "), OK));
			Ask(bx, "objBoxPRJ_DoubleClick", Ui.Type("Gate"));
			Assert.Equal("Gate", p.prj.name);
			Ask(bx, "MenuItemChangeDescription_Click", Ui.Type("water"));
			Assert.Equal("water", p.prj.description);
			Click(bx, "MenuItemAddUserStory_Click");
			Assert.Equal(2, Module1.children_of_kind(p.prj, NodeKind.UserStory).Count);
			// Undo reports success and takes back the added user story.
			Assert.True(Module1.undo_project(mf.rp_ptr));
			Assert.Single(Module1.children_of_kind(p.prj, NodeKind.UserStory));
		});
	}

	[Fact]
	public void UserStoryBox()
	{
		Ui.Run(() =>
		{
			var mf = Ui.NewMainForm();
			var p = Ui.Build(mf);
			ModelNode u = Module1.new_user_story(p.prj);
			u.subject = "An operator";
			ModelNode bx = u;
			Assert.Equal(u.description + "\nAn operator can do something", Ui.Box(bx).content_txt_box.text);
			// The derive item is not in this menu, yet its handler is still called directly below.
			Assert.DoesNotContain(Ui.Box(bx).contextMenu.Items.Cast<ToolStripItem>(), i => i.Text == GCM.objBoxUSYDeriveReq_txt);
			Click(bx, "MenuItemAddMandate_Click");
			ModelNode m = Module1.children_of_kind(u, NodeKind.Mandate).Single();
			Click(bx, "MenuItemDeriveReq_Click");
			// The derived requirement takes the story's subject.
			Assert.Equal("An operator", m.children.Single(c => c.derived).subject);
			Assert.Contains("only once", Ask(bx, "MenuItemDeriveReq_Click", OK));
			Click(bx, "MenuItemAddReq_Click");
			Click(bx, "MenuItemAddGoal_Click");
			// The three are the derived, the plain and the goal requirement.
			Assert.Equal(3, m.children.Count);
			Assert.Single(m.children, c => c.is_goal);
			Ask(bx, "objBoxUSY_DoubleClick", Ui.Type("As an operator"));
			Assert.Equal("As an operator", u.description);
		});
	}

	[Fact]
	public void MandateBox()
	{
		Ui.Run(() =>
		{
			var mf = Ui.NewMainForm();
			var p = Ui.Build(mf);
			ModelNode bx = p.man;
			Ask(bx, "MenuItemChangeRemark_Click", Ui.Type("by June"));
			Assert.Equal("by June", p.man.remark);
			Click(bx, "MenuItemDeriveReq_Click");
			Assert.Single(p.man.children, c => c.derived);
		});
	}

	[Fact]
	public void RequirementBox()
	{
		Ui.Run(() =>
		{
			var mf = Ui.NewMainForm();
			var p = Ui.Build(mf);
			ModelNode bx = p.req;
			Click(bx, "MenuItemAIpromptOnClipboard_Click");
			Assert.Contains("design problem", Clipboard.GetText());
			Assert.Contains(p.req.capability, Clipboard.GetText());
			// the answer put on the clipboard by another program
			ProcessStartInfo xclip = new ProcessStartInfo("xclip", "-selection clipboard") { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
			// xclip must be on the path; it sets the X clipboard from a separate process.
			using (Process x = Process.Start(xclip))
			{
				x.StandardInput.Write("How to pump?\n\n- How to seal?\n");
				x.StandardInput.Close();
				x.WaitForExit();
			}
			// About a second of message pumping lets the form see the clipboard that xclip now
			// owns.
			for (int i = 0; i < 10; i++)
			{
				System.Threading.Thread.Sleep(100);
				Application.DoEvents();
			}
			Click(bx, "MenuItemAIanswerFromClipboard_Click");
			// The built design problem comes first, then one per non-empty line with the leading
			// "- " removed.
			Assert.Equal(new[] { p.dpr.description, "How to pump?", "How to seal?" }, p.req.children.Where(c => c.kind == NodeKind.DesignProblem).Select(c => c.description).ToArray());
			Clipboard.SetText(" ");
			Assert.Contains("no text", Ask(bx, "MenuItemAIanswerFromClipboard_Click", OK));
			ModelNode r2 = Module1.new_mandate_requirement(p.man, false);
			// Choice 1 must be the design problem at p.req.children[1].
			Ask(r2, "MenuItemAddToDesignProblem_Click", Ui.Choose(1));
			Assert.Contains(r2, p.req.children[1].parents);
			Ask(bx, "MenuItemAddArgument_Click", Ui.Type("proven"));
			Assert.Equal("proven", p.req.children.Single(c => c.kind == NodeKind.Argument).remark);
			Ask(bx, "MenuItemEditAllocateReq_Click", Ui.Type("REQ-9"));
			Assert.Equal("REQ-9", p.req.allocation);
		});
	}

	[Fact]
	public void VerbCapParamMenu()
	{
		Ui.Run(() =>
		{
			var mf = Ui.NewMainForm();
			var p = Ui.Build(mf);
			p.prj.param_types.Add(new PossParData { type = "flow", unit_symbol = "l/s" });
			ModelNode bx = p.req;
			Ask(bx, "MenuItemChangeSubject_Click", Ui.Type("The pump"));
			Ask(bx, "MenuItemChangeVerb_Click", Ui.Type("must"));
			Ask(bx, "MenuItemChangeCapability_Click", Ui.Type("deliver"));
			Assert.Equal("The pump must deliver", Module1.get_node_text(p.req));
			// The value is entered first, then choice 1 picks the "flow" type added above.
			Ask(bx, "MenuItemChangeParam_Click", Ui.Type("5"), Ui.Choose(1));
			Assert.Equal("5 flow", p.req.parameter + " " + p.req.param_type);
			Click(bx, "MenuItemMakeGoal_Click");
			Assert.True(p.req.is_goal);
			Ask(bx, "MenuItemEditGoalWeight_Click", Ui.Type("2.5"));
			Assert.Equal(2.5, p.req.goal_weight);
			Assert.Contains("greater than 0", Ask(bx, "MenuItemEditGoalWeight_Click", Ui.Type("0"), OK));
			// The refused weight leaves the previous 2.5 in place.
			Assert.Equal(2.5, p.req.goal_weight);
			Click(bx, "MenuItemMakeFunctional_Click");
			Assert.False(p.req.functional);
		});
	}
}
