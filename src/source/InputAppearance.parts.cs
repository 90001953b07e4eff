using System;
using System.Drawing;

// issue 6
internal unsafe partial class InputAppearance
{
	public InputAppearance(Point location) { throw new NotImplementedException(); }
	private void odk() { }
}
