using System;
using System.Windows.Forms;

namespace MELDANO
{
	public partial class MainForm
	{
		// issue 3
		public void do_undo() { throw new NotImplementedException(); }
		public void do_redo() { throw new NotImplementedException(); }
		public void save_to_file(bool save_as) { throw new NotImplementedException(); }
		public bool can_save() { return false; }
		public void open_from_file() { throw new NotImplementedException(); }
		public void open_file_path(string path) { throw new NotImplementedException(); }
		public void unlock_current_file() { }
	}
}
