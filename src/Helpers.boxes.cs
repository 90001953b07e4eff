/*
 * Builds and tears down the panel boxes for model nodes. create_obj_box picks the box class from
 * the node's kind. It returns null when the node, the panel or the main form is missing, or when
 * the kind has no box. dispose_obj_box detaches a box from its parent before disposing it.
 */
using System;
using System.Windows.Forms;

// the box of a node's kind
internal static unsafe partial class Helpers
{
	internal static objBox create_obj_box(Node* nd, Panel pnl, int w, int h, int x, int y)
	{
		ModelNode n = Module1.get_node(nd);
		if (n == null || pnl == null || GCM.mf == null)
		{
			return null;
		}
		switch (n.kind)
		{
			// The box constructors take x and y before w and h, the reverse of this method's
			// parameter order.
			case NodeKind.Project: return new objBoxPRJ(nd, pnl, x, y, w, h);
			case NodeKind.UserStory: return new objBoxUSY(nd, pnl, x, y, w, h);
			case NodeKind.Mandate: return new objBoxMAN(nd, pnl, x, y, w, h);
			case NodeKind.Requirement: return new objBoxREQ(nd, pnl, x, y, w, h);
			case NodeKind.DesignProblem: return new objBoxDPR(nd, pnl, x, y, w, h);
			case NodeKind.Option: return new objBoxOPT(nd, pnl, x, y, w, h);
			case NodeKind.Argument: return new objBoxARG(nd, pnl, x, y, w, h);
			case NodeKind.Evidence: return new objBoxEVD(nd, pnl, x, y, w, h);
		}
		return null;
	}

	internal static void dispose_obj_box(objBox bx)
	{
		if (bx == null || bx.IsDisposed)
		{
			return;
		}
		if (bx.Parent != null)
		{
			bx.Parent.Controls.Remove(bx);
		}
		bx.Dispose();
	}
}
