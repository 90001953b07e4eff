/*
 * Keeps the project tied to a file on disk: saving, opening, undo and redo, a read lock on the
 * open file, and a persisted list of recent files. Opening reads into a fresh native project and
 * swaps rp_ptr only after the read succeeds, then releases the old project. Undo, redo and open
 * all end in after_project_restored, which copies the project's settings into GCM and rebuilds the
 * form. Each successful save or open relocks the file and moves its path to the top of the recent
 * list, and the File menu is then rebuilt from that list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace MELDANO
{
	public partial class MainForm
	{
		/// <summary>
		/// With 8, saving or opening a ninth distinct file drops the oldest path from the list.
		/// </summary>
		private const int max_recent_files = 8;
		private List<ToolStripMenuItem> recent_file_items = new List<ToolStripMenuItem>();

		public unsafe void do_undo()
		{
			// The form is rebuilt only when undo_project reports a step was undone; with nothing
			// to undo it stays as it is.
			if (Module1.undo_project( rp_ptr ))
			{
				after_project_restored();
			}
		}

		public unsafe void do_redo()
		{
			if (Module1.redo_project( rp_ptr ))
			{
				after_project_restored();
			}
		}

		private unsafe void after_project_restored()
		{
			// Settings go into GCM before the rebuild, so the rebuilt form uses the restored font
			// and zoom.
			Module1.settings_to_gcm( *Module1.get_project( rp_ptr ).settings );
			rebuild_mainform_after_undo_or_redo();
			set_saved( false );
		}

		// behind the licence check: without a licence nothing is written
		public unsafe void save_to_file(bool save_as)
		{
			// The whole save is skipped, without a message, when there is no valid licence or no
			// project.
			if (!valid_license || rp_ptr == null)
			{
				return;
			}
			ModelProject prj = Module1.get_project( rp_ptr );
			string path = prj.file_path;
			// A project that has never been saved has no path, so plain Save falls back to the
			// dialog.
			if (save_as || path == null)
			{
				if (saveFileDialog.ShowDialog() != DialogResult.OK)
				{
					return;
				}
				path = saveFileDialog.FileName;
			}
			try
			{
				// The project's own lock allows other readers but not writers, so it must be
				// released before writing to the same path.
				unlock_current_file();
				Module1.write_project_file( rp_ptr, path );
				// The path is recorded and relocked only after the write succeeded.
				prj.file_path = path;
				lock_file( path );
				add_recent_file( path );
				set_saved( true );
			}
			catch (Exception ex)
			{
				// On failure the lock is released but file_path is unchanged, so the previous file
				// is locked again.
				if (m_lockedFile == null && prj.file_path != null)
				{
					lock_file( prj.file_path );
				}
				using (var mb = new AppMessageBoxError( "The project could not be saved: " + ex.Message ))
				{
				}
			}
			GC.KeepAlive( this );
		}

		// Save (without a dialog) needs the file the project came from
		public unsafe bool can_save()
		{
			ModelProject prj = Module1.get_project( rp_ptr );
			return prj != null && prj.file_path != null;
		}

		public void open_from_file()
		{
			// If the user cancels the save prompt, nothing is opened.
			if (!_ask_user_to_save_before_close())
			{
				return;
			}
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				open_file_path( openFileDialog.FileName );
			}
			GC.KeepAlive( this );
		}

		// reads the project at `path`; a file that is not a project leaves the current one as it was
		public unsafe void open_file_path(string path)
		{
			Project* old = rp_ptr;
			Project* rp = Module1.create_project();
			try
			{
				// Reading into a separate project means a failed read leaves rp_ptr and the form
				// untouched.
				Module1.read_project_file( rp, path );
			}
			catch (Exception ex)
			{
				Module1.release_project( rp );
				Module1.current_project = old;
				using (var mb = new AppMessageBoxError( "The file could not be opened as a Galvovia project:\n" + path + "\n" + ex.Message ))
				{
				}
				return;
			}
			// The swap happens only after a good read: unlock the old file, point rp_ptr at the
			// new project, then release the old one.
			unlock_current_file();
			rp_ptr = rp;
			if (old != null)
			{
				Module1.release_project( old );
			}
			Module1.init_new_file( (FileNode*)rp );
			Module1.get_project( rp ).file_path = path;
			lock_file( path );
			add_recent_file( path );
			// The selection held TreeNodes of the replaced project.
			selectedNodes.Clear();
			after_project_restored();
			// This must follow after_project_restored, which marks the project unsaved.
			set_saved( true );
			GC.KeepAlive( this );
		}

		// the open file stays locked (others may read it) until it is closed
		private unsafe void lock_file(string path)
		{
			// FileShare.Read lets other programs read the file but not write or delete it while
			// this stream stays open.
			FileStream fs = new FileStream( path, FileMode.Open, FileAccess.Read, FileShare.Read );
			m_lockedFile = (void*)Module1.alloc_native( fs );
		}

		public unsafe void unlock_current_file()
		{
			// With nothing locked, the call does nothing; m_lockedFile is reset so that a second
			// call also does nothing.
			if (m_lockedFile != null)
			{
				FileStream fs = Module1.get_managed( m_lockedFile ) as FileStream;
				if (fs != null)
				{
					fs.Dispose();
				}
				Module1.delete( m_lockedFile, 16 );
				m_lockedFile = null;
			}
		}

		// recent files are kept between runs in the user's application-data folder
		public static string recent_files_path()
		{
			return Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ), "Galvovia", "recent_files.txt" );
		}

		public static List<string> read_recent_files()
		{
			string p = recent_files_path();
			// One path per line; a missing file gives an empty list.
			return File.Exists( p ) ? new List<string>( File.ReadAllLines( p ) ) : new List<string>();
		}

		private void add_recent_file(string path)
		{
			List<string> files = read_recent_files();
			// Removing before inserting moves a path that is already listed to the top instead of
			// listing it twice.
			files.Remove( path );
			files.Insert( 0, path );
			if (files.Count > max_recent_files)
			{
				// For example, 9 entries lose the one at index 8.
				files.RemoveRange( max_recent_files, files.Count - max_recent_files );
			}
			try
			{
				// A failed write is ignored, and the menu then rebuilds from the file as it was.
				Directory.CreateDirectory( Path.GetDirectoryName( recent_files_path() ) );
				File.WriteAllLines( recent_files_path(), files );
			}
			catch (IOException)
			{
			}
			update_recent_files_menu();
		}

		// the recent files, listed at the end of the File menu
		public void update_recent_files_menu()
		{
			foreach (ToolStripMenuItem mi in recent_file_items)
			{
				// The old items are dropped before rebuilding; without this, every update would
				// append a second copy of the list.
				Module1.dispose_menu_item( mi, RecentFile_Click );
			}
			recent_file_items.Clear();
			foreach (string f in read_recent_files())
			{
				ToolStripMenuItem mi = new ToolStripMenuItem( f );
				// RecentFile_Click can read the path back from Tag.
				mi.Tag = f;
				mi.Click += RecentFile_Click;
				recent_file_items.Add( mi );
				// The paths follow the last separator of the File menu.
				fileToolStripMenuItem.DropDownItems.Add( mi );
			}
		}
	}
}
