using System;
using System.Drawing;

// issue 5
public unsafe class ShowEvidenceReview : AppFormResizable
{
	public ShowEvidenceReview(Point location, Mandate* m) { throw new NotImplementedException(); }
}
