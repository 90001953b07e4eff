using System;
using System.Drawing;

// issue 5
public unsafe partial class ShowRelatedObjects
{
	public ShowRelatedObjects(Node* nd, Point location) { throw new NotImplementedException(); }
	private void add_parents() { throw new NotImplementedException(); }
	private void add_children() { throw new NotImplementedException(); }
}
