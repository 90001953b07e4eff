using System;

// issue 6
partial class ShowObjectExplain
{
	private int apply_normal_layout() { throw new NotImplementedException(); }
	private void apply_maximized_layout() { throw new NotImplementedException(); }
	private void explainPRJbutton_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
	private void explainUSYbutton_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
	private void explainMANbutton_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
	private void explainREQbutton_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
	private void explainARGbutton_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
	private void explainEVDbutton_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
	private void explainDPRbutton_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
	private void explainOPTbutton_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
	private void explainIntegrationRequirementButton_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
}
