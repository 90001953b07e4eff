using System;

// issue 6
internal class ShowInformationForm : AppFormResizable
{
	public ShowInformationForm(string title, string text) : base(title) { throw new NotImplementedException(); }
}
