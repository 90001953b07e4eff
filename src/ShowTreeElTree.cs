using System;
using System.Drawing;

// issue 5
public unsafe class ShowTreeElTree : AppFormResizable
{
	public ShowTreeElTree(TreeEl* te, Point location, bool show_why) { throw new NotImplementedException(); }
}

internal unsafe partial class Module1
{
	internal static TreeEl* mev(Requirement* req) { throw new NotImplementedException(); }
}
