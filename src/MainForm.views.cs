using System;
using System.Windows.Forms;

namespace MELDANO
{
	public partial class MainForm
	{
		// issue 4
		public void populate_projectPanel(bool retain_scroll) { }
		public void populate_problemsPanel(bool retain_scroll) { throw new NotImplementedException(); }
		public void populate_optionsPanel(bool retain_scroll) { throw new NotImplementedException(); }
		public void populate_validationPanel(bool retain_scroll) { throw new NotImplementedException(); }
		public void populate_requirementsTreePanel(bool retain_scroll) { throw new NotImplementedException(); }
		public void populate_vPanel(bool retain_scroll) { throw new NotImplementedException(); }
		public void populate_mainTreeView() { }
		public void set_obj_colors() { }
		public unsafe TreeNode get_from_all_nodes(std.bw* uid) { throw new NotImplementedException(); }
		public void UpdateSelectedNodesListFromProject() { }
		private void findButton_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
		private void decreaseFontToolStripButton_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
		private void increaseFontToolStripButton_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
		private void zoomInToolStripButton_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
		private void zoomResetToolStripButton_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
		private void zoomOutToolStripButton_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
		private void _set_font_resize_button_enabled() { }
	}
}
