using System;

// issue 6
public partial class ParamForm
{
	public unsafe ParamForm(Node* nd) { throw new NotImplementedException(); }
	private void LoadData() { throw new NotImplementedException(); }
	private void dataGridView_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
}

public partial class ShowParamForm
{
	public ShowParamForm() : base("Parameters") { throw new NotImplementedException(); }
	private void LoadData() { throw new NotImplementedException(); }
}

internal partial class ShowReferencesForm
{
	private void LoadData() { throw new NotImplementedException(); }
	private void add_new_ref() { throw new NotImplementedException(); }
	private void open_ref() { throw new NotImplementedException(); }
}

internal unsafe partial class Module1
{
	internal static void lfv(Parameter* p) { throw new NotImplementedException(); }
	internal static void lfw(Parameter* p) { throw new NotImplementedException(); }
	internal static void undo_parameter(Parameter* p) { throw new NotImplementedException(); }
	internal static void redo_parameter(Parameter* p) { throw new NotImplementedException(); }
	internal static Reference* get_reference(FileNode* fn, ulong id) { throw new NotImplementedException(); }
	internal static bool edit_reference(System.Drawing.Point location, Reference* r) { throw new NotImplementedException(); }
}
