/*
 * Implements the main window of a project editor that works on a natively allocated Project
 * reached through a raw pointer. Menu items, toolbar buttons and keyboard shortcuts all send their
 * work to a small set of file and history operations: make_new_file, open_from_file, save_to_file,
 * do_undo and do_redo. Two flags drive what the user can do. is_saved and valid_license together
 * decide, through set_saved, which save commands are enabled, and valid_license also gates the
 * save prompt shown before closing or renewing. selectedNodes and allNodes link the project to
 * mainTreeView, and UpdateSelectionAppearance repaints from them. A DPI change or an undo/redo
 * rebuilds fonts, the tree and the right-hand panel, and init_pop/exit_pop wrap each panel rebuild
 * so the scroll position can be kept.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace MELDANO
{
	public partial class MainForm : AppFormResizable
	{
		/// <summary>
		/// Raw pointer to the open project, shared with the native helpers in Module1.
		/// make_new_file, reviewEvidence and renewLicenses check it for null before use. ParamForm
		/// receives it cast to Node*, and init_new_file receives it cast to FileNode*. Example
		/// builders call create_new_project before reading it, so they always get the fresh
		/// project.
		/// </summary>
		public unsafe Project* rp_ptr;
		// 
		// is_saved
		// 
		public bool is_saved;
		// 
		// valid_license
		// 
		public bool valid_license;
		// 
		// selectedNodes
		// 
		public System.Collections.Generic.List<TreeNode> selectedNodes;
		// 
		// allNodes
		// 
		public System.Collections.Generic.List<TreeNode> allNodes;
		// 
		// search_res_form
		// 
		public ShowSearchResults search_res_form;
		// 
		// rel_obj_forms
		// 
		public System.Collections.Generic.List<ShowRelatedObjects> rel_obj_forms;
		// 
		// current_rl_image_size
		// 
		private int current_rl_image_size;
		// 
		// current_rl_image_ready_lvl
		// 
		private int current_rl_image_ready_lvl;
		// 
		// current_rl_image_list
		// 
		private System.Collections.Generic.List<System.Drawing.Image> current_rl_image_list;
		// 
		// rl0_ImageList
		// 
		private System.Collections.Generic.List<System.Drawing.Image> rl0_ImageList;
		// 
		// rl1_ImageList
		// 
		private System.Collections.Generic.List<System.Drawing.Image> rl1_ImageList;
		// 
		// rl2_ImageList
		// 
		private System.Collections.Generic.List<System.Drawing.Image> rl2_ImageList;
		// 
		// rl3_ImageList
		// 
		private System.Collections.Generic.List<System.Drawing.Image> rl3_ImageList;
		// 
		// rl4_ImageList
		// 
		private System.Collections.Generic.List<System.Drawing.Image> rl4_ImageList;
		// 
		// rl5_ImageList
		// 
		private System.Collections.Generic.List<System.Drawing.Image> rl5_ImageList;
		// 
		// rl6_ImageList
		// 
		private System.Collections.Generic.List<System.Drawing.Image> rl6_ImageList;
		// 
		// rl7_ImageList
		// 
		private System.Collections.Generic.List<System.Drawing.Image> rl7_ImageList;
		// 
		// rl8_ImageList
		// 
		private System.Collections.Generic.List<System.Drawing.Image> rl8_ImageList;
		// 
		// rl9_ImageList
		// 
		private System.Collections.Generic.List<System.Drawing.Image> rl9_ImageList;
		// 
		// comment_delete_10
		// 
		public System.Drawing.Image comment_delete_10;
		// 
		// comment_delete_75
		// 
		public System.Drawing.Image comment_delete_75;
		// 
		// comment_plus_10
		// 
		public System.Drawing.Image comment_plus_10;
		// 
		// comment_plus_75
		// 
		public System.Drawing.Image comment_plus_75;
		// 
		// comment_text_10
		// 
		public System.Drawing.Image comment_text_10;
		// 
		// comment_text_75
		// 
		public System.Drawing.Image comment_text_75;
		// 
		// current_comment_image_size
		// 
		private int current_comment_image_size;
		// 
		// cs_comment_plus_10
		// 
		private System.Drawing.Image cs_comment_plus_10;
		// 
		// cs_comment_plus_75
		// 
		private System.Drawing.Image cs_comment_plus_75;
		// 
		// cs_comment_text_10
		// 
		private System.Drawing.Image cs_comment_text_10;
		// 
		// cs_comment_text_75
		// 
		private System.Drawing.Image cs_comment_text_75;
		// 
		// storedScrollX
		// 
		public int storedScrollX;
		// 
		// storedScrollY
		// 
		public int storedScrollY;
		/// <summary>
		/// set_colors checks this renderer for null before using it, but calls the other two
		/// renderers without a check, so this is the only renderer that may be absent.
		/// </summary>
		private CustomToolStripRenderer mtopMenuStripRenderer;
		/// <summary>
		/// Menu bar whose font, image size, size and location are all recomputed from the app font
		/// height in _set_font_scaling. Its Right edge positions tb_lbl.
		/// </summary>
		private System.Windows.Forms.MenuStrip mtopMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
		/// <summary>
		/// Enabled only while the project is licensed, can_save() is true and there are unsaved
		/// changes; set_saved is the only place shown that changes this.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
		/// <summary>
		/// Unlike Save, Save As is enabled by the license alone, whether or not there are unsaved
		/// changes.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem export_pdf_ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem export_req_pdf_ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem export_reqif_ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem import_comments_ToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem undoToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem redoToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem findToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem findCommentObjectsMenuItem;
		private System.Windows.Forms.ToolStripMenuItem UIDfindToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem appearanceToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem setAppearanceAsDefaultToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem customizeParametersToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem getLackingIntReqsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem reviewEvidenceToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem renewLicensesToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem buyLicensesToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem privacyPolicyToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem examplesToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem createExplainObjToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem gateExampleToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem explainToolStripMenuItem;
		private CustomToolStripRenderer standardToolStripRenderer;
		/// <summary>
		/// Its Bottom sets how tall splitContainer1 can be in mainResize. Its Location.Y and Right
		/// decide in _set_splitcontainer_toptoolstrip_loc whether the tab buttons must move to a
		/// second row.
		/// </summary>
		public System.Windows.Forms.ToolStrip standardToolStrip;
		public System.Windows.Forms.ToolStripButton newToolStripButton;
		public System.Windows.Forms.ToolStripButton openToolStripButton;
		/// <summary>
		/// Kept in step with saveToolStripMenuItem by set_saved.
		/// </summary>
		public System.Windows.Forms.ToolStripButton saveToolStripButton;
		/// <summary>
		/// Kept in step with saveAsToolStripMenuItem; follows valid_license only.
		/// </summary>
		public System.Windows.Forms.ToolStripButton saveAsToolStripButton;
		public System.Windows.Forms.ToolStripButton undoButton;
		public System.Windows.Forms.ToolStripButton redoButton;
		public System.Windows.Forms.ToolStripButton findToolStripButton;
		public System.Windows.Forms.ToolStripButton UIDfindToolStripButton;
		/// <summary>
		/// Its width comes from toolStripFilterComboBox.set_font_and_fit(10) each time fonts are
		/// rescaled, so the host resizes with the hosted combo box.
		/// </summary>
		public System.Windows.Forms.ToolStripControlHost toolStripFilterComboBoxHost;
		/// <summary>
		/// Colors are pushed from GCM in set_colors through the cb* properties rather than the
		/// standard BackColor and ForeColor.
		/// </summary>
		public MELDANO.AppComboBox toolStripFilterComboBox;
		/// <summary>
		/// Clicking exports an image to a file; holding Ctrl while clicking copies it to the
		/// clipboard instead.
		/// </summary>
		public System.Windows.Forms.ToolStripButton screenshotToolStripButton;
		/// <summary>
		/// Same Ctrl rule as the screenshot button, but it calls the screen-grab methods of
		/// ExportImage.
		/// </summary>
		public System.Windows.Forms.ToolStripButton screengrabToolStripButton;
		public System.Windows.Forms.ToolStripButton decreaseFontToolStripButton;
		public System.Windows.Forms.ToolStripButton increaseFontToolStripButton;
		public System.Windows.Forms.ToolStripButton zoomInToolStripButton;
		public System.Windows.Forms.ToolStripButton zoomResetToolStripButton;
		public System.Windows.Forms.ToolStripButton zoomOutToolStripButton;
		public System.Windows.Forms.OpenFileDialog openFileDialog;
		public System.Windows.Forms.SaveFileDialog saveFileDialog;
		public System.Windows.Forms.SaveFileDialog export_reqifFileDialog;
		public System.Windows.Forms.SaveFileDialog export_pdfFileDialog;
		public System.Windows.Forms.SaveFileDialog export_imageFileDialog;
		/// <summary>
		/// Its *ButtonOn flags choose which panel populate_mainPanel builds. It is resized and
		/// relocated whenever fonts change or the window is resized.
		/// </summary>
		public MELDANO.TabPageButtonsPanel topToolStripTabPageButtons;
		/// <summary>
		/// Panel1 holds mainTreeView and Panel2 holds mainPanel. Both panels are painted the border
		/// color, and each child is inset by two border thicknesses, so a frame of that color shows
		/// around it.
		/// </summary>
		public System.Windows.Forms.SplitContainer splitContainer1;
		/// <summary>
		/// Each node's Tag, when set, holds a ManagedNode. The context menu and right-click
		/// handling do nothing for nodes whose Tag is null.
		/// </summary>
		public System.Windows.Forms.TreeView mainTreeView;
		public CustomToolStripRenderer treeViewMenuRenderer;
		/// <summary>
		/// Shown only on a right-click over a node that has a Tag. Its items act on
		/// mainTreeView.SelectedNode.
		/// </summary>
		public System.Windows.Forms.ContextMenuStrip treeViewMenu;
		public System.Windows.Forms.ToolStripMenuItem treeMenuItemShowRelatedObj;
		public System.Windows.Forms.ToolStripMenuItem treeMenuItemEditComment;
		/// <summary>
		/// Scrolling viewport around mainScrollPanel. init_pop reads its scroll values and exit_pop
		/// restores them, clamped to the new scroll range.
		/// </summary>
		public System.Windows.Forms.Panel mainPanel;
		/// <summary>
		/// Content surface that is cleared and refilled on every panel rebuild. exit_pop enlarges
		/// it to the farthest child so mainPanel can scroll to every child.
		/// </summary>
		public System.Windows.Forms.Panel mainScrollPanel;
		// 
		// components
		// 
		public System.ComponentModel.IContainer components;
		// 
		// resources
		// 
		public System.ComponentModel.ComponentResourceManager resources;
		// 
		// curr_main_tree_image_list_image_height
		// 
		public int curr_main_tree_image_list_image_height;
		// 
		// curr_main_tree_image_rl
		// 
		public int curr_main_tree_image_rl;
		/// <summary>
		/// Opaque native pointer; this class only stores it.
		/// </summary>
		private unsafe void* m_lockedFile;
		// 
		// new_file
		// 
		private bool new_file;
		// 
		// select_node_with_uid
		// 
		public unsafe void select_node_with_uid(std.wstring* uid_in)
		{
			// Looks up the tree node for the given uid. When nothing matches, the selection and
			// its colors stay as they were.
			TreeNode tn = get_from_all_nodes(uid_in);
			if (tn != null)
			{
				// Clearing first makes this a single selection: afterwards the list holds exactly
				// the matched node.
				selectedNodes.Clear();
				selectedNodes.Add(tn);
				UpdateSelectionAppearance();
			}

		}
		// 
		// deselect_node_with_uid
		// 
		public unsafe void deselect_node_with_uid(std.wstring* uid_in)
		{
			// Only the matching node leaves the selection, and any other selected nodes stay
			// selected.
			TreeNode tn = get_from_all_nodes(uid_in);
			if (tn != null)
			{
				// Removing a node that was not selected changes nothing, but the repaint still
				// runs.
				selectedNodes.Remove(tn);
				UpdateSelectionAppearance();
			}

		}
		// 
		// update_cs_comment_images
		// 
		private void update_cs_comment_images(int image_size)
		{
			// Icons are scaled to one pixel less than the requested size. For example, a request
			// for 20 gives 19×19 bitmaps built from the source images with the Bitmap(Image,
			// width, height) constructor.
			int size = image_size - 1;
			cs_comment_plus_10 = new Bitmap( comment_plus_10, size, size );
			cs_comment_plus_75 = new Bitmap( comment_plus_75, size, size );
			cs_comment_text_10 = new Bitmap( comment_text_10, size, size );
			cs_comment_text_75 = new Bitmap( comment_text_75, size, size );
			// Stores the requested size, not the reduced one, so the getters compare like with
			// like. After a call with 20, later calls with 20 skip the rebuild.
			current_comment_image_size = image_size;
		}
		// 
		// get_cs_comment_plus_10
		// 
		public System.Drawing.Image get_cs_comment_plus_10(int image_size)
		{
			// The four cached icons share one recorded size, so any getter that sees a new size
			// rebuilds all four. The recorded size starts at 0, so a first call with 0 skips the
			// rebuild and returns whatever the field holds.
			if (current_comment_image_size != image_size)
			{
				update_cs_comment_images( image_size );
			}
			return cs_comment_plus_10;
		}
		// 
		// get_cs_comment_plus_75
		// 
		public System.Drawing.Image get_cs_comment_plus_75(int image_size)
		{
			// Same shared cache check as get_cs_comment_plus_10; a size change rebuilds all four
			// icons.
			if (current_comment_image_size != image_size)
			{
				update_cs_comment_images( image_size );
			}
			return cs_comment_plus_75;

		}
		// 
		// get_cs_comment_text_10
		// 
		public System.Drawing.Image get_cs_comment_text_10(int image_size)
		{
			// Same shared cache check; requests that alternate between two sizes rebuild the set
			// on every call.
			if (current_comment_image_size != image_size)
			{
				update_cs_comment_images( image_size );
			}
			return cs_comment_text_10;

		}
		// 
		// get_cs_comment_text_75
		// 
		public System.Drawing.Image get_cs_comment_text_75(int image_size)
		{
			// Same shared cache check as the other three comment icon getters.
			if (current_comment_image_size != image_size)
			{
				update_cs_comment_images( image_size );
			}
			return cs_comment_text_75;

		}
		// 
		// OnFormClosing
		// 
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// The save prompt only runs for a close started by the user while a license is valid,
			// because && stops at the first false test. A close for any other CloseReason, such as
			// Windows shutting down, skips the prompt and is never cancelled here.
			if ((e.CloseReason == CloseReason.UserClosing) && valid_license && !_ask_user_to_save_before_close())
			{
				e.Cancel = true;
			}

			// The base call raises the FormClosing event, so subscribers get their own chance to
			// set Cancel. The file is unlocked only when, after all of them, the close still goes
			// ahead.
			base.OnFormClosing( e );
			if (!e.Cancel)
			{
				unlock_current_file();
			}

		}
		// 
		// ProcessCmdKey
		// 
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// keyData must match exactly, so Ctrl+Shift+Z does not trigger undo. Returning true
			// marks the key as handled so the focused control does not also process it.
			if (keyData == ( Keys.Z | Keys.Control ))
			{
				do_undo();
				return true;
			}
			if (keyData == ( Keys.Y | Keys.Control ))
			{
				do_redo();
				return true;
			}
			// Without a valid license Ctrl+S is not consumed; it drops through the remaining
			// checks to base.ProcessCmdKey, and the focused control can still receive it.
			if (keyData == ( Keys.S | Keys.Control ))
			{
				if (valid_license)
				{
					save_to_file( false );
					return true;
				}

			}
			if (keyData == ( Keys.F | Keys.Control ))
			{
				// The shortcut reuses the find button's click handler and passes null for the
				// event arguments.
				findButton_Click( this, null );
				return true;
			}
			if (keyData == ( Keys.O | Keys.Control ))
			{
				open_from_file();
				return true;
			}
			if (keyData == ( Keys.N | Keys.Control ))
			{
				make_new_file();
				return true;
			}
			// Any key combination not listed above gets the normal Windows Forms handling.
			return base.ProcessCmdKey( ref msg, keyData );

		}
		// 
		// set_colors
		// 
		public void set_colors()
		{
			// Object and tab-button colors are set first; the controls owned directly by this form
			// follow, and the title bar comes last through set_tb_color.
			set_obj_colors();
			topToolStripTabPageButtons.apply_btn_colors();

			toolStripFilterComboBox.cbBackColor = GCM.button_color;
			toolStripFilterComboBox.cbForeColor = GCM.panel_text_color;
			toolStripFilterComboBox.cbBorderColor = GCM.btn_border_color;

			mainPanel.BackColor = GCM.panel_color;
			mainScrollPanel.BackColor = GCM.panel_color;
			mainTreeView.BackColor = GCM.panel_color;
			// The split panels get the border color, while the tree view and main panel sitting
			// inside them get the panel color. The inset between them shows as a frame.
			splitContainer1.Panel1.BackColor = GCM.btn_border_color;
			splitContainer1.Panel2.BackColor = GCM.btn_border_color;
			this.BackColor = GCM.button_color;

			standardToolStripRenderer.set_to_btn_colors();
			treeViewMenuRenderer.set_to_btn_colors();
			if (mtopMenuStripRenderer != null)
			{
				// The menu bar uses the dark or light title-bar colors depending on whether
				// Module1.is_color_dark judges the panel color to be dark. Its other colors are
				// the same in both branches.
				if (Module1.is_color_dark( GCM.panel_color ))
				{
					mtopMenuStripRenderer.set_colors( GCM.btn_border_color, GCM.title_bar_color_dark, GCM.title_bar_txt_color_dark, GCM.button_color, GCM.panel_text_color );
				}
				else
				{
					mtopMenuStripRenderer.set_colors( GCM.btn_border_color, GCM.title_bar_color_light, GCM.title_bar_txt_color_light, GCM.button_color, GCM.panel_text_color );
				}

			}

			set_tb_color();
		}
		// 
		// apply_lic_view
		// 
		public void apply_lic_view(bool has_lic)
		{
			// Calling set_saved again with the unchanged is_saved value refreshes the Save and
			// Save As enabled states for the new license flag.
			valid_license = has_lic;
			set_saved( is_saved );

		}
		// 
		// WM_DPICHANGED
		// 
		private const int WM_DPICHANGED = 0x02E0;
		// 
		// WndProc
		// 
		protected override void WndProc(ref Message m)
		{
			// On a DPI change the fonts and layout are rebuilt first, and then the message still
			// goes to base.WndProc for default handling.
			if (m.Msg == WM_DPICHANGED)
			{
				_implement_font_scaling();
			}
			base.WndProc( ref m );
		}
		// 
		// mainResize
		// 
		private void mainResize(object sender, System.EventArgs e)
		{
			// Width leaves four border thicknesses and height leaves two, plus the space above the
			// toolstrip's bottom. Example: client 1000×700, border 2, toolstrip bottom 60 gives
			// 992×636.
			splitContainer1.Size = new System.Drawing.Size( ClientSize.Width - GCM.box_border_thickness * 4, ClientSize.Height - GCM.box_border_thickness * 2 - standardToolStrip.Bottom );
			// The splitter is reset to eleven font heights on every resize, for example 165 pixels
			// with a 15-pixel font, so a position the user dragged to is replaced.
			splitContainer1.SplitterDistance = GCM.app_font.Height * 11;
			_set_splitcontainer_toptoolstrip_loc( false );
			// Refreshes the enabled state of the font-resize buttons after each layout change.
			_set_font_resize_button_enabled();
		}
		// 
		// build_rl_image_lists
		// 
		private void build_rl_image_lists()
		{
			// Builds ten lists of 13 images each. In list rlN, the first N entries come from the
			// v_N_* resources and the rest from v_0_*. Example: rl3 holds v_3_0, v_3_1 and v_3_2,
			// then v_0_3 through v_0_11. rl0 and rl9 both begin with a v_N_0 entry, and every list
			// ends with v_9_0, so index 12 is the same image in all ten.
			rl0_ImageList = new List<Image>( 0 );
			rl0_ImageList.Add( (Image)resources.GetObject( "v_0_0" ) );
			rl0_ImageList.Add( (Image)resources.GetObject( "v_0_1" ) );
			rl0_ImageList.Add( (Image)resources.GetObject( "v_0_2" ) );
			rl0_ImageList.Add( (Image)resources.GetObject( "v_0_3" ) );
			rl0_ImageList.Add( (Image)resources.GetObject( "v_0_4" ) );
			rl0_ImageList.Add( (Image)resources.GetObject( "v_0_5" ) );
			rl0_ImageList.Add( (Image)resources.GetObject( "v_0_6" ) );
			rl0_ImageList.Add( (Image)resources.GetObject( "v_0_7" ) );
			rl0_ImageList.Add( (Image)resources.GetObject( "v_0_8" ) );
			rl0_ImageList.Add( (Image)resources.GetObject( "v_0_9" ) );
			rl0_ImageList.Add( (Image)resources.GetObject( "v_0_10" ) );
			rl0_ImageList.Add( (Image)resources.GetObject( "v_0_11" ) );
			rl0_ImageList.Add( (Image)resources.GetObject( "v_9_0" ) );
			rl1_ImageList = new List<Image>( 0 );
			rl1_ImageList.Add( (Image)resources.GetObject( "v_1_0" ) );
			rl1_ImageList.Add( (Image)resources.GetObject( "v_0_1" ) );
			rl1_ImageList.Add( (Image)resources.GetObject( "v_0_2" ) );
			rl1_ImageList.Add( (Image)resources.GetObject( "v_0_3" ) );
			rl1_ImageList.Add( (Image)resources.GetObject( "v_0_4" ) );
			rl1_ImageList.Add( (Image)resources.GetObject( "v_0_5" ) );
			rl1_ImageList.Add( (Image)resources.GetObject( "v_0_6" ) );
			rl1_ImageList.Add( (Image)resources.GetObject( "v_0_7" ) );
			rl1_ImageList.Add( (Image)resources.GetObject( "v_0_8" ) );
			rl1_ImageList.Add( (Image)resources.GetObject( "v_0_9" ) );
			rl1_ImageList.Add( (Image)resources.GetObject( "v_0_10" ) );
			rl1_ImageList.Add( (Image)resources.GetObject( "v_0_11" ) );
			rl1_ImageList.Add( (Image)resources.GetObject( "v_9_0" ) );
			rl2_ImageList = new List<Image>( 0 );
			rl2_ImageList.Add( (Image)resources.GetObject( "v_2_0" ) );
			rl2_ImageList.Add( (Image)resources.GetObject( "v_2_1" ) );
			rl2_ImageList.Add( (Image)resources.GetObject( "v_0_2" ) );
			rl2_ImageList.Add( (Image)resources.GetObject( "v_0_3" ) );
			rl2_ImageList.Add( (Image)resources.GetObject( "v_0_4" ) );
			rl2_ImageList.Add( (Image)resources.GetObject( "v_0_5" ) );
			rl2_ImageList.Add( (Image)resources.GetObject( "v_0_6" ) );
			rl2_ImageList.Add( (Image)resources.GetObject( "v_0_7" ) );
			rl2_ImageList.Add( (Image)resources.GetObject( "v_0_8" ) );
			rl2_ImageList.Add( (Image)resources.GetObject( "v_0_9" ) );
			rl2_ImageList.Add( (Image)resources.GetObject( "v_0_10" ) );
			rl2_ImageList.Add( (Image)resources.GetObject( "v_0_11" ) );
			rl2_ImageList.Add( (Image)resources.GetObject( "v_9_0" ) );
			rl3_ImageList = new List<Image>( 0 );
			rl3_ImageList.Add( (Image)resources.GetObject( "v_3_0" ) );
			rl3_ImageList.Add( (Image)resources.GetObject( "v_3_1" ) );
			rl3_ImageList.Add( (Image)resources.GetObject( "v_3_2" ) );
			rl3_ImageList.Add( (Image)resources.GetObject( "v_0_3" ) );
			rl3_ImageList.Add( (Image)resources.GetObject( "v_0_4" ) );
			rl3_ImageList.Add( (Image)resources.GetObject( "v_0_5" ) );
			rl3_ImageList.Add( (Image)resources.GetObject( "v_0_6" ) );
			rl3_ImageList.Add( (Image)resources.GetObject( "v_0_7" ) );
			rl3_ImageList.Add( (Image)resources.GetObject( "v_0_8" ) );
			rl3_ImageList.Add( (Image)resources.GetObject( "v_0_9" ) );
			rl3_ImageList.Add( (Image)resources.GetObject( "v_0_10" ) );
			rl3_ImageList.Add( (Image)resources.GetObject( "v_0_11" ) );
			rl3_ImageList.Add( (Image)resources.GetObject( "v_9_0" ) );
			rl4_ImageList = new List<Image>( 0 );
			rl4_ImageList.Add( (Image)resources.GetObject( "v_4_0" ) );
			rl4_ImageList.Add( (Image)resources.GetObject( "v_4_1" ) );
			rl4_ImageList.Add( (Image)resources.GetObject( "v_4_2" ) );
			rl4_ImageList.Add( (Image)resources.GetObject( "v_4_3" ) );
			rl4_ImageList.Add( (Image)resources.GetObject( "v_0_4" ) );
			rl4_ImageList.Add( (Image)resources.GetObject( "v_0_5" ) );
			rl4_ImageList.Add( (Image)resources.GetObject( "v_0_6" ) );
			rl4_ImageList.Add( (Image)resources.GetObject( "v_0_7" ) );
			rl4_ImageList.Add( (Image)resources.GetObject( "v_0_8" ) );
			rl4_ImageList.Add( (Image)resources.GetObject( "v_0_9" ) );
			rl4_ImageList.Add( (Image)resources.GetObject( "v_0_10" ) );
			rl4_ImageList.Add( (Image)resources.GetObject( "v_0_11" ) );
			rl4_ImageList.Add( (Image)resources.GetObject( "v_9_0" ) );
			rl5_ImageList = new List<Image>( 0 );
			rl5_ImageList.Add( (Image)resources.GetObject( "v_5_0" ) );
			rl5_ImageList.Add( (Image)resources.GetObject( "v_5_1" ) );
			rl5_ImageList.Add( (Image)resources.GetObject( "v_5_2" ) );
			rl5_ImageList.Add( (Image)resources.GetObject( "v_5_3" ) );
			rl5_ImageList.Add( (Image)resources.GetObject( "v_5_4" ) );
			rl5_ImageList.Add( (Image)resources.GetObject( "v_0_5" ) );
			rl5_ImageList.Add( (Image)resources.GetObject( "v_0_6" ) );
			rl5_ImageList.Add( (Image)resources.GetObject( "v_0_7" ) );
			rl5_ImageList.Add( (Image)resources.GetObject( "v_0_8" ) );
			rl5_ImageList.Add( (Image)resources.GetObject( "v_0_9" ) );
			rl5_ImageList.Add( (Image)resources.GetObject( "v_0_10" ) );
			rl5_ImageList.Add( (Image)resources.GetObject( "v_0_11" ) );
			rl5_ImageList.Add( (Image)resources.GetObject( "v_9_0" ) );
			rl6_ImageList = new List<Image>( 0 );
			rl6_ImageList.Add( (Image)resources.GetObject( "v_6_0" ) );
			rl6_ImageList.Add( (Image)resources.GetObject( "v_6_1" ) );
			rl6_ImageList.Add( (Image)resources.GetObject( "v_6_2" ) );
			rl6_ImageList.Add( (Image)resources.GetObject( "v_6_3" ) );
			rl6_ImageList.Add( (Image)resources.GetObject( "v_6_4" ) );
			rl6_ImageList.Add( (Image)resources.GetObject( "v_6_5" ) );
			rl6_ImageList.Add( (Image)resources.GetObject( "v_0_6" ) );
			rl6_ImageList.Add( (Image)resources.GetObject( "v_0_7" ) );
			rl6_ImageList.Add( (Image)resources.GetObject( "v_0_8" ) );
			rl6_ImageList.Add( (Image)resources.GetObject( "v_0_9" ) );
			rl6_ImageList.Add( (Image)resources.GetObject( "v_0_10" ) );
			rl6_ImageList.Add( (Image)resources.GetObject( "v_0_11" ) );
			rl6_ImageList.Add( (Image)resources.GetObject( "v_9_0" ) );
			rl7_ImageList = new List<Image>( 0 );
			rl7_ImageList.Add( (Image)resources.GetObject( "v_7_0" ) );
			rl7_ImageList.Add( (Image)resources.GetObject( "v_7_1" ) );
			rl7_ImageList.Add( (Image)resources.GetObject( "v_7_2" ) );
			rl7_ImageList.Add( (Image)resources.GetObject( "v_7_3" ) );
			rl7_ImageList.Add( (Image)resources.GetObject( "v_7_4" ) );
			rl7_ImageList.Add( (Image)resources.GetObject( "v_7_5" ) );
			rl7_ImageList.Add( (Image)resources.GetObject( "v_7_6" ) );
			rl7_ImageList.Add( (Image)resources.GetObject( "v_0_7" ) );
			rl7_ImageList.Add( (Image)resources.GetObject( "v_0_8" ) );
			rl7_ImageList.Add( (Image)resources.GetObject( "v_0_9" ) );
			rl7_ImageList.Add( (Image)resources.GetObject( "v_0_10" ) );
			rl7_ImageList.Add( (Image)resources.GetObject( "v_0_11" ) );
			rl7_ImageList.Add( (Image)resources.GetObject( "v_9_0" ) );
			rl8_ImageList = new List<Image>( 0 );
			rl8_ImageList.Add( (Image)resources.GetObject( "v_8_0" ) );
			rl8_ImageList.Add( (Image)resources.GetObject( "v_8_1" ) );
			rl8_ImageList.Add( (Image)resources.GetObject( "v_8_2" ) );
			rl8_ImageList.Add( (Image)resources.GetObject( "v_8_3" ) );
			rl8_ImageList.Add( (Image)resources.GetObject( "v_8_4" ) );
			rl8_ImageList.Add( (Image)resources.GetObject( "v_8_5" ) );
			rl8_ImageList.Add( (Image)resources.GetObject( "v_8_6" ) );
			rl8_ImageList.Add( (Image)resources.GetObject( "v_8_7" ) );
			rl8_ImageList.Add( (Image)resources.GetObject( "v_0_8" ) );
			rl8_ImageList.Add( (Image)resources.GetObject( "v_0_9" ) );
			rl8_ImageList.Add( (Image)resources.GetObject( "v_0_10" ) );
			rl8_ImageList.Add( (Image)resources.GetObject( "v_0_11" ) );
			rl8_ImageList.Add( (Image)resources.GetObject( "v_9_0" ) );
			rl9_ImageList = new List<Image>( 0 );
			rl9_ImageList.Add( (Image)resources.GetObject( "v_9_0" ) );
			rl9_ImageList.Add( (Image)resources.GetObject( "v_9_1" ) );
			rl9_ImageList.Add( (Image)resources.GetObject( "v_9_2" ) );
			rl9_ImageList.Add( (Image)resources.GetObject( "v_9_3" ) );
			rl9_ImageList.Add( (Image)resources.GetObject( "v_9_4" ) );
			rl9_ImageList.Add( (Image)resources.GetObject( "v_9_5" ) );
			rl9_ImageList.Add( (Image)resources.GetObject( "v_9_6" ) );
			rl9_ImageList.Add( (Image)resources.GetObject( "v_9_7" ) );
			rl9_ImageList.Add( (Image)resources.GetObject( "v_9_8" ) );
			rl9_ImageList.Add( (Image)resources.GetObject( "v_0_9" ) );
			rl9_ImageList.Add( (Image)resources.GetObject( "v_0_10" ) );
			rl9_ImageList.Add( (Image)resources.GetObject( "v_0_11" ) );
			rl9_ImageList.Add( (Image)resources.GetObject( "v_9_0" ) );
			// GC.KeepAlive keeps this form reachable until this point in the method; the same call
			// closes many of the handlers below.
			GC.KeepAlive( this );
		}
		// 
		// splitContainer1_SplitterMoved
		// 
		private void splitContainer1_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			// Each child is two border thicknesses narrower than its split panel, which keeps the
			// same frame that _set_splitcontainer_toptoolstrip_loc lays out.
			this.mainTreeView.Width = splitContainer1.Panel1.Width - GCM.box_border_thickness * 2;
			this.mainPanel.Width = splitContainer1.Panel2.Width - GCM.box_border_thickness * 2;
			GC.KeepAlive( this );
		}
		// 
		// openToolStripMenuItem_Click
		// 
		private void openToolStripMenuItem_Click(object sender, EventArgs e)
		{
			open_from_file();

		}
		// 
		// newToolStripMenuItem_Click
		// 
		private void newToolStripMenuItem_Click(object sender, EventArgs e)
		{
			make_new_file();
		}
			
		// 
		// closeToolStripMenuItem_Click
		// 
		private void closeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			make_new_file();
		}
		// 
		// saveToolStripMenuItem_Click
		// 
		private void saveToolStripMenuItem_Click(object sender, EventArgs e)
		{
			save_to_file( false );

		}
		// 
		// saveAsToolStripMenuItem_Click
		// 
		private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			save_to_file( true );

		}
		// 
		// RecentFile_Click
		// 
		private void RecentFile_Click(object sender, System.EventArgs e)
		{
			// Recent-file items carry their file path as a string in Tag. The casts assume the
			// sender is a ToolStripMenuItem.
			open_file_path( (string)( (ToolStripMenuItem)sender ).Tag );
		}
		// 
		// appearanceToolStripMenuItem_Click
		// 
		private void appearanceToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// The appearance form is built at a tenth of the screen in from the top-left, and no
			// reference to it is kept here.
			new InputAppearance( Module1.screen_fraction_to_pixels( 0.1, 0.1 ) );
			GC.KeepAlive( this );
		}
		// 
		// customizeParametersToolStripMenuItem_Click
		// 
		private unsafe void customizeParametersToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// The project pointer is passed as its Node* base view.
			using (var pf = new ParamForm( (Node*)rp_ptr ))
			{
				pf.ShowDialog();
			}
			// Marks the project unsaved after the dialog closes, whatever was or was not changed
			// in it.
			set_saved( false );

		}
		// 
		// reviewEvidenceToolStripMenuItem_Click
		// 
		private unsafe void reviewEvidenceToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// With no open project the command does nothing.
			Project* rp = rp_ptr;
			if (rp != null)
			{
				Mandate* m = Module1.find_mandate( rp );
				// A project without a Mandate gets an error message instead of the review window.
				if (m == null)
				{
					using (var mb = new AppMessageBoxError( "No Mandate can be found in the Project." ))
					{
					}

					GC.KeepAlive( this );
				}
				else
				{
					using (var evf = new ShowEvidenceReview( Module1.screen_fraction_to_pixels( 0.1, 0.1 ), m ))
					{
						evf.ShowDialog();
					}

					GC.KeepAlive( this );
				}

			}

		}
		// 
		// renewLicensesToolStripMenuItem_Click
		// 
		private unsafe void renewLicensesToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Renewal needs an open project, internet access, and a true result from the save
			// prompt. That prompt returns false only when the user cancels or a chosen Save As
			// leaves the project unsaved.
			if (rp_ptr != null)
			{
				if (Module1.has_internet_access())
				{
					if (_ask_user_to_save_before_close())
					{
						renew_license();
					}

				}
				else
				{
					// Without internet the user is told why, and the license state is not touched.
					using (var mb = new AppMessageBoxInfo( "The license cannot be verified.\n\nThe computer needs access to the internet." ))
					{
					}

				}

			}
			GC.KeepAlive( this );

		}
		// 
		// buyLicensesToolStripMenuItem_Click
		// 
		private void buyLicensesToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// If the browser cannot be started, the exception is caught and the user is shown
			// where to go instead.
			try
			{
				Process.Start( "https://www.galvovia.com/download.html" );
			}
			catch (System.Exception)
			{
				using (var mb = new AppMessageBoxError( "Could not open the web browser.\nPlease visit www.galvovia.com manually." ))
				{
				}

			}
			GC.KeepAlive( this );
		}
		// 
		// OnLinkClicked
		// 
		public void OnLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			LinkLabel ll = sender as LinkLabel;
			if (ll != null)
			{
				try
				{
					Process.Start( string.Concat( "https://", ll.Text ) );
				}
				catch (System.Exception ex)
				{
					// Any failure from Process.Start is shown with its message rather than
					// propagated.
					using (var mb = new AppMessageBoxError( string.Concat( "Unable to open the link: ", ex.Message ) ))
					{
					}

				}

			}
			GC.KeepAlive( this );

		}
		// 
		// OnEmailLinkClicked
		// 
		public void OnEmailLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			LinkLabel ll = sender as LinkLabel;
			if (ll != null)
			{
				try
				{
					// The label text is treated as an e-mail address and handed to the default
					// mail client as a mailto: URI.
					Process.Start( string.Concat( "mailto:", ll.Text ) );
				}
				catch (System.Exception ex)
				{
					using (var mb = new AppMessageBoxError( string.Concat( "Unable to open the email client: ", ex.Message ) ))
					{
					}

				}

			}
			GC.KeepAlive( this );

		}
		// 
		// aboutToolStripMenuItem_Click
		// 
		private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Shows fixed text from GCM; the using block disposes the form when the block ends.
			using (var sif = new ShowInformationForm( "About Galvovia", GCM.about_text ))
			{
			}

			GC.KeepAlive( this );

		}
		// 
		// privacyPolicyToolStripMenuItem_Click
		// 
		private void privacyPolicyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (var sif = new ShowInformationForm( "Galvovia Privacy Policy", GCM.privacy_policy_text ))
			{
			}

			GC.KeepAlive( this );

		}
		// 
		// createExplainObjToolStripMenuItem_Click
		// 
		private unsafe void createExplainObjToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Order matters: a fresh project must exist before the example is written into rp_ptr,
			// and the tree and panels are rebuilt only after it is filled. It is then marked
			// unsaved so Save becomes available.
			create_new_project();
			Module1.create_explain_obj_example( rp_ptr );
			after_project_restored();
			set_saved( false );

		}
		// 
		// gateExampleToolStripMenuItem_Click
		// 
		private unsafe void gateExampleToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Same sequence as the other example item, with the gate example content.
			create_new_project();
			Module1.create_gate_example( rp_ptr );
			after_project_restored();
			set_saved( false );

		}
		// 
		// explainToolStripMenuItem_Click
		// 
		private void explainToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Opened without an owner and without a kept reference, so it lives on its own as a
			// modeless window.
			new ShowObjectExplain().Show();
			GC.KeepAlive( this );

		}
		// 
		// newToolStripButton_Click
		// 
		private void newToolStripButton_Click(object sender, System.EventArgs e)
		{
			make_new_file();
		}
		// 
		// openToolStripButton_Click
		// 
		private void openToolStripButton_Click(object sender, System.EventArgs e)
		{
			open_from_file();
		}
		// 
		// saveToolStripButton_Click
		// 
		private void saveToolStripButton_Click(object sender, System.EventArgs e)
		{
			save_to_file( false );
		}
		// 
		// saveAsToolStripButton_Click
		// 
		private void saveAsToolStripButton_Click(object sender, System.EventArgs e)
		{
			save_to_file( true );
		}
		// 
		// screenshotButton_Click
		// 
		private void screenshotButton_Click(object sender, System.EventArgs e)
		{
			// ModifierKeys is read when the click arrives, so Ctrl must be held during the click
			// to copy instead of export.
			bool ctrl = ( ModifierKeys & Keys.Control ) == Keys.Control;
			using (var ei = new ExportImage())
			{
				if (ctrl)
				{
					ei.copy_image();
				}
				else
				{
					ei.export_image();
				}

			}

			GC.KeepAlive( this );

		}
		// 
		// screengrabButton_Click
		// 
		private void screengrabButton_Click(object sender, System.EventArgs e)
		{
			bool ctrl = ( ModifierKeys & Keys.Control ) == Keys.Control;
			using (var ei = new ExportImage())
			{
				if (ctrl)
				{
					ei.copy_screen_grab();
				}
				else
				{
					ei.screen_grab();
				}

			}

			GC.KeepAlive( this );

		}
		// 
		// treeMenuItemShowRelatedObj_Click
		// 
		private unsafe void treeMenuItemShowRelatedObj_Click(object sender, System.EventArgs e)
		{
			if (mainTreeView.SelectedNode != null)
			{
				// A right-click sets SelectedNode in mainTreeView_MouseClick, so this is normally
				// the node that was clicked.
				TreeNode tn = mainTreeView.SelectedNode;
				// The related-objects window opens at the node's on-screen position, converted
				// from tree view coordinates.
				Point location = mainTreeView.PointToScreen( tn.Bounds.Location );
				if (tn.Tag != null)
				{
					new ShowRelatedObjects( ( (ManagedNode)tn.Tag ).nd, location ).Show();
				}

			}
			GC.KeepAlive( this );

		}
		// 
		// treeMenuItemEditComments_Click
		// 
		private unsafe void treeMenuItemEditComments_Click(object sender, System.EventArgs e)
		{
			if (mainTreeView.SelectedNode != null)
			{
				TreeNode tn = mainTreeView.SelectedNode;
				Point location = mainTreeView.PointToScreen( tn.Bounds.Location );
				// X is moved to the tree view's width so the comments window opens beside the
				// tree, level with the node.
				location.X = mainTreeView.Width;
				if (tn.Tag != null)
				{
					// The comments form is created with a null first argument and the node's
					// native pointer taken from its ManagedNode tag.
					new objComments( null, ( (ManagedNode)tn.Tag ).nd, location );
				}

			}
			GC.KeepAlive( this );

		}
		// 
		// undoToolStripMenuItem_Click
		// 
		private void undoToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			do_undo();
		}
		// 
		// redoToolStripMenuItem_Click
		// 
		private void redoToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			do_redo();
		}
		// 
		// rebuild_mainform_after_undo_or_redo
		// 
		public void rebuild_mainform_after_undo_or_redo()
		{
			// The selection is cleared first because the tree is repopulated next with new nodes.
			// It is then rebuilt from the project state after populate_mainTreeView.
			selectedNodes.Clear();
			set_colors();
			populate_mainTreeView();
			UpdateSelectedNodesListFromProject();
			// Font scaling repopulates the tree and panel again and calls set_saved(false), so an
			// undo or redo leaves the project marked unsaved.
			_implement_font_scaling();
			// Reapplies the resize layout, which also resets the splitter distance.
			mainResize( this, EventArgs.Empty );

		}
		// 
		// set_tree_node_expand
		// 
		public void set_tree_node_expand(TreeNode tn, bool expand)
		{
			if (expand)
			{
				// Expanding opens every descendant, while collapsing only closes this node and
				// leaves the children's expanded state as it was.
				tn.ExpandAll();
			}
			else
			{
				tn.Collapse();
			}

			GC.KeepAlive( this );

		}
		// 
		// mainTreeView_MouseClick
		// 
		private void mainTreeView_MouseClick(object sender, MouseEventArgs e)
		{
			// Only the right button is handled; left clicks keep the tree view's default
			// behaviour.
			if (e.Button == MouseButtons.Right)
			{
				TreeNode tn = mainTreeView.GetNodeAt( e.X, e.Y );
				if (tn != null)
				{
					// The menu appears only for nodes that carry a Tag, but any node under the
					// cursor still becomes SelectedNode below.
					if ((tn.Tag != null) && (treeViewMenu != null))
					{
						// The click location is converted to screen coordinates so the menu opens
						// at the cursor.
						treeViewMenu.Show( mainTreeView.PointToScreen( e.Location ) );
					}

					mainTreeView.SelectedNode = tn;
				}

			}
			GC.KeepAlive( this );
		}
		// 
		// undoButton_Click
		// 
		private void undoButton_Click(object sender, System.EventArgs e)
		{
			do_undo();
		}
		// 
		// redoButton_Click
		// 
		private void redoButton_Click(object sender, System.EventArgs e)
		{
			do_redo();
		}
		// 
		// UpdateSelectionAppearance
		// 
		public void UpdateSelectionAppearance()
		{
			// Two passes: every node is reset to normal colors first, then the selected nodes are
			// highlighted. A node dropped from the selection therefore loses its highlight.
			foreach (TreeNode tn in allNodes)
			{
				tn.ForeColor = GCM.panel_text_color;
				tn.BackColor = GCM.panel_color;
			}

			foreach (TreeNode tn in selectedNodes)
			{
				tn.ForeColor = GCM.panel_text_color_sel;
				tn.BackColor = GCM.panel_color_sel;
			}

			GC.KeepAlive( this );

		}
		// 
		// populate_mainPanel
		// 
		public void populate_mainPanel(bool retain_scroll)
		{
			// Flags are tested in a fixed order: project, problems, options, validation,
			// requirements tree, then v. Only the first one set is built. If none is set, the
			// panel is left as it is, but the search and related-objects windows are still
			// refreshed.
			TabPageButtonsPanel tpb = this.topToolStripTabPageButtons;
			if (tpb.projectButtonOn)
			{
				populate_projectPanel( retain_scroll );
			}
			else
			{
				if (tpb.problemsButtonOn)
				{
					populate_problemsPanel( retain_scroll );
				}
				else
				{
					if (tpb.optionsButtonOn)
					{
						populate_optionsPanel( retain_scroll );
					}
					else
					{
						if (tpb.validationButtonOn)
						{
							populate_validationPanel( retain_scroll );
						}
						else
						{
							if (tpb.requirementsTreeButtonOn)
							{
								populate_requirementsTreePanel( retain_scroll );
							}
							else
							{
								if (tpb.vButtonOn)
								{
									populate_vPanel( retain_scroll );
								}

							}

						}

					}

				}

			}

			ShowSearchResults ssr = search_res_form;
			if (ssr != null)
			{
				ssr.update_ssr_form();
			}

			if (rel_obj_forms.Count > 0)
			{
				// Walks a copy of the list, so update_form can add to or remove from rel_obj_forms
				// without breaking the enumeration.
				foreach (ShowRelatedObjects sro in new List<ShowRelatedObjects>( rel_obj_forms ))
				{
					sro.update_form();
				}

			}

			GC.KeepAlive( this );
		}
		// 
		// IsValidationTabPageActive
		// 
		public bool IsValidationTabPageActive()
		{
			return this.topToolStripTabPageButtons.validationButtonOn;
		}
		// 
		// IsProjectTabPageActive
		// 
		public bool IsProjectTabPageActive()
		{
			return this.topToolStripTabPageButtons.projectButtonOn;
		}
		// 
		// set_saved
		// 
		public void set_saved(bool saved)
		{
			this.is_saved = saved;
			// Save is enabled only when licensed, can_save() allows it and there are unsaved
			// changes. Example: licensed, can_save true, saved false enables it; any false test
			// disables it.
			if (valid_license && can_save())
			{
				saveToolStripButton.Enabled = !saved;
				saveToolStripMenuItem.Enabled = !saved;
			}
			else
			{
				saveToolStripButton.Enabled = false;
				saveToolStripMenuItem.Enabled = false;
			}

			saveAsToolStripMenuItem.Enabled = valid_license;
			saveAsToolStripButton.Enabled = valid_license;
			GC.KeepAlive( this );

		}
		// 
		// init_pop
		// 
		private unsafe void init_pop(int zoom_lvl, bool retain_scroll)
		{
			// Starts a panel rebuild; exit_pop must follow to resume layout and show the panel
			// again. Layout is suspended on both panels so adding children does not relayout each
			// time.
			mainPanel.SuspendLayout();
			mainScrollPanel.SuspendLayout();
			// When retain_scroll is false the stored position is zeroed, so the rebuilt panel
			// opens at the top-left.
			if (retain_scroll)
			{
				storedScrollX = mainPanel.HorizontalScroll.Value;
				storedScrollY = mainPanel.VerticalScroll.Value;
			}
			else
			{
				storedScrollX = 0;
				storedScrollY = 0;
			}

			// The scroll panel stays hidden while it is cleared and refilled; exit_pop makes it
			// visible again.
			mainScrollPanel.Visible = false;
			Module1.clear_panel( mainScrollPanel );
			// Passes the zoom level, window handle and the project's base font size to the native
			// population setup.
			Module1.init_zoom_population( zoom_lvl, hwnd, Module1.get_base_font_size( rp_ptr ) );
			GC.KeepAlive( this );
		}
		// 
		// exit_pop
		// 
		private void exit_pop()
		{
			// Layout is resumed and run before measuring, so the children's Right and Bottom
			// values below are final.
			mainScrollPanel.Visible = true;
			mainScrollPanel.ResumeLayout( false );
			mainPanel.ResumeLayout( false );
			mainScrollPanel.PerformLayout();
			mainScrollPanel.Update();
			// The content is at least the viewport size minus 100 in each direction and grows to
			// the farthest child. Example: client 800×600, children reaching 1200 right and 400
			// down give 1200×500.
			int minScrollWidth = mainPanel.ClientSize.Width - 100;
			int minScrollHeight = mainPanel.ClientSize.Height - 100;
			foreach (Control control in mainScrollPanel.Controls)
			{
				minScrollWidth = Math.Max( minScrollWidth, control.Right );
				minScrollHeight = Math.Max( minScrollHeight, control.Bottom );
			}

			// The margin is one font height, or 10 if no font has been set yet. With a 15-pixel
			// font the example above becomes 1215×515.
			int extra_space = 10;
			if (GCM.app_font != null)
			{
				extra_space = GCM.app_font.Height;
			}

			mainScrollPanel.Size = new System.Drawing.Size( extra_space + minScrollWidth, extra_space + minScrollHeight );
			// The scroll range is the scroll Maximum minus the client size. Example: stored Y 900,
			// Maximum 1300, client height 600 gives a range of 700, so Y is restored as 700.
			int totalScrollWidth = mainPanel.HorizontalScroll.Maximum - mainPanel.ClientSize.Width;
			int totalScrollHeight = mainPanel.VerticalScroll.Maximum - mainPanel.ClientSize.Height;
			// Clamping to zero keeps the value valid when the content is smaller than the viewport
			// and the range would be negative.
			mainPanel.HorizontalScroll.Value = Math.Min( storedScrollX, Math.Max( 0, totalScrollWidth ) );
			mainPanel.VerticalScroll.Value = Math.Min( storedScrollY, Math.Max( 0, totalScrollHeight ) );
			mainPanel.PerformLayout();
			GC.KeepAlive( this );
		}
		// 
		// make_new_file
		// 
		private unsafe void make_new_file()
		{
			// Creates the project, initialises it as a new file if the pointer is set, and
			// rebuilds the UI. It is marked saved so Save stays disabled until something changes.
			create_new_project();
			Project* rp = rp_ptr;
			if (rp != null)
			{
				Module1.init_new_file( (FileNode*)rp );
			}

			after_project_restored();
			set_saved( true );

		}
		// 
		// _implement_font_scaling
		// 
		private unsafe void _implement_font_scaling()
		{
			// The current fonts are captured before _set_font_scaling replaces the GCM fonts, so
			// they can be matched in other windows and disposed afterwards.
			var old_app_font = GCM.app_font;
			var old_mp_font = GCM.mp_font;
			// UI and selection state are recorded before any rebuild.
			Module1.retain_ui_and_selection( hwnd, rp_ptr );
			_set_font_scaling();
			// Every other open form is walked so its controls stop using the old fonts before
			// those fonts are disposed below.
			foreach (Form f in Application.OpenForms)
			{
				if (f != this)
				{
					take_new_fonts( f, old_app_font, old_mp_font );
				}
			}
			populate_mainTreeView();
			populate_mainPanel( false );
			// Old fonts are disposed only after the other forms are switched and the tree and
			// panel are rebuilt with the new fonts.
			if (old_app_font != null)
			{
				old_app_font.Dispose();
			}

			if (old_mp_font != null)
			{
				old_mp_font.Dispose();
			}

			// A font change marks the project unsaved.
			set_saved( false );
			_set_font_resize_button_enabled();
		}
		// 
		// take_new_fonts: a control of another window that shows a font about to be freed takes its successor
		// 
		private static void take_new_fonts(Control c, Font old_app_font, Font old_mp_font)
		{
			// Matches by reference, so only controls holding the very same Font object are
			// switched. The app font is checked first, so if both old fonts are the same object,
			// the control takes the new app font.
			if (c.Font == old_app_font)
			{
				c.Font = GCM.app_font;
			}
			else if (c.Font == old_mp_font)
			{
				c.Font = GCM.mp_font;
			}
			// Recurses through every nested child control, not just the top level.
			foreach (Control k in c.Controls)
			{
				take_new_fonts( k, old_app_font, old_mp_font );
			}
		}
		// 
		// _set_font_scaling
		// 
		private void _set_font_scaling()
		{
			// Title bar sizing runs first because its bounds, tb_pnl.Bottom and tb_ico.Right,
			// position the toolstrip and menu bar further down.
			set_tb_size();

			this.Icon = (Icon)resources.GetObject( "DesignRationaleAppCPP.Icon" );
			tb_ico.Image = Icon.ToBitmap();

			treeViewMenu.Font = GCM.app_font;
			mtopMenuStrip.Font = GCM.app_font;
			mainTreeView.Font = GCM.app_font;
			// The default box size is six by twelve of the main-panel font's height.
			GCM.h_box = GCM.mp_font.Height * 6;
			GCM.w_box = GCM.mp_font.Height * 12;
			// All menu sizes derive from the app font height. Example: a height of 16 gives item_h
			// 24, icon_size 18, menu_w 48 and item_w 176.
			int girth = GCM.app_font.Height;
			int item_h = girth + 8;
			int icon_size = girth + 2;
			int menu_w = girth * 3;
			int item_w = girth * 11;
			topToolStripTabPageButtons.set_size_location_and_font();
			// The minimum width keeps the tab buttons plus 20 pixels visible, and the minimum
			// height is twenty font heights.
			this.MinimumSize = new System.Drawing.Size( this.topToolStripTabPageButtons.Width + 20, girth * 20 );
			// Sets the splitter to ten icon sizes here; a later mainResize replaces it with eleven
			// font heights.
			splitContainer1.SplitterDistance = icon_size * 10;
			this.mtopMenuStrip.ImageScalingSize = new Size( icon_size, icon_size );
			this.standardToolStrip.ImageScalingSize = new Size( icon_size, icon_size );
			this.treeViewMenu.ImageScalingSize = new Size( icon_size, icon_size );
			this.mtopMenuStrip.Size = new System.Drawing.Size( menu_w * 6, item_h + 2 );
			this.fileToolStripMenuItem.Size = new System.Drawing.Size( menu_w, item_h );
			this.newToolStripMenuItem.Size = new System.Drawing.Size( item_w, item_h );
			this.openToolStripMenuItem.Size = new System.Drawing.Size( item_w, item_h );
			this.toolStripSeparator1.Size = new System.Drawing.Size( item_w - 20, 6 );
			this.toolStripSeparator2.Size = new System.Drawing.Size( item_w - 20, 6 );
			this.closeToolStripMenuItem.Size = new System.Drawing.Size( item_w, item_h );
			this.saveToolStripMenuItem.Size = new System.Drawing.Size( item_w, item_h );
			this.saveAsToolStripMenuItem.Size = new System.Drawing.Size( item_w, item_h );
			this.export_pdf_ToolStripMenuItem.Size = new System.Drawing.Size( item_w, item_h );
			this.export_req_pdf_ToolStripMenuItem.Size = new System.Drawing.Size( item_w, item_h );
			this.export_reqif_ToolStripMenuItem.Size = new System.Drawing.Size( item_w, item_h );
			this.import_comments_ToolStripMenuItem.Size = new System.Drawing.Size( item_w, item_h );
			this.exitToolStripMenuItem.Size = new System.Drawing.Size( item_w, item_h );
			this.editToolStripMenuItem.Size = new System.Drawing.Size( menu_w, item_h );
			this.undoToolStripMenuItem.Size = new System.Drawing.Size( menu_w, item_h );
			this.redoToolStripMenuItem.Size = new System.Drawing.Size( menu_w, item_h );
			this.findToolStripMenuItem.Size = new System.Drawing.Size( menu_w, item_h );
			this.UIDfindToolStripMenuItem.Size = new System.Drawing.Size( menu_w, item_h );
			this.viewToolStripMenuItem.Size = new System.Drawing.Size( menu_w, item_h );
			this.appearanceToolStripMenuItem.Size = new System.Drawing.Size( item_w, item_h );
			this.setAppearanceAsDefaultToolStripMenuItem.Size = new System.Drawing.Size( item_w, item_h );
			this.toolsToolStripMenuItem.Size = new System.Drawing.Size( menu_w, item_h );
			this.customizeParametersToolStripMenuItem.Size = new System.Drawing.Size( item_w, item_h );
			this.reviewEvidenceToolStripMenuItem.Size = new System.Drawing.Size( item_w, item_h );
			this.getLackingIntReqsToolStripMenuItem.Size = new System.Drawing.Size( item_w, item_h );
			this.renewLicensesToolStripMenuItem.Size = new System.Drawing.Size( item_w, item_h );
			this.buyLicensesToolStripMenuItem.Size = new System.Drawing.Size( item_w, item_h );
			this.helpToolStripMenuItem.Size = new System.Drawing.Size( menu_w, item_h );
			this.aboutToolStripMenuItem.Size = new System.Drawing.Size( item_w, item_h );
			this.privacyPolicyToolStripMenuItem.Size = new System.Drawing.Size( item_w, item_h );
			this.examplesToolStripMenuItem.Size = new System.Drawing.Size( item_w, item_h );
			this.createExplainObjToolStripMenuItem.Size = new System.Drawing.Size( item_w, item_h );
			this.gateExampleToolStripMenuItem.Size = new System.Drawing.Size( item_w, item_h );
			this.explainToolStripMenuItem.Size = new System.Drawing.Size( item_w, item_h );
			// The menu bar sits 5 pixels right of the title icon, and the title label 5 pixels
			// right of the menu bar.
			this.mtopMenuStrip.Location = new System.Drawing.Point( tb_ico.Right + 5, 4 );
			this.tb_lbl.Left = mtopMenuStrip.Right + 5;
			this.standardToolStrip.Location = new System.Drawing.Point( 0, GCM.box_border_thickness * 2 + tb_pnl.Bottom );
			_set_splitcontainer_toptoolstrip_loc( true );
			this.toolStripFilterComboBoxHost.Width = toolStripFilterComboBox.set_font_and_fit( 10 );

			GC.KeepAlive( this );
		}
		// 
		// _set_splitcontainer_toptoolstrip_loc
		// 
		private void _set_splitcontainer_toptoolstrip_loc(bool font_scaling)
		{
			// The tab buttons stay hidden while the split container and the buttons are
			// repositioned, and are shown again at the end.
			topToolStripTabPageButtons.Visible = false;
			int gap = GCM.box_border_thickness * 2;
			// The split container begins one font height plus 14 below the toolstrip's top.
			int split_top = GCM.app_font.Height + standardToolStrip.Location.Y + 14;
			bool stacked = false;
			if (font_scaling)
			{
				topToolStripTabPageButtons.set_button_width();

				// During font scaling the row layout is predicted from sizes: (font height + 3) ×
				// 20 plus six button widths plus 10, compared with the form width. Example: height
				// 15 and width 100 give 360 + 600 + 10 = 970, which stacks on a 900-wide form.
				stacked = (GCM.app_font.Height + 3) * 20 + topToolStripTabPageButtons.button_width * 6 + 10 > this.Width;
			}
			else
			{
				// Outside font scaling, the buttons count as stacked when the toolstrip's right
				// edge runs past the tab buttons' left edge.
				stacked = (standardToolStrip.Right > topToolStripTabPageButtons.Left);
			}

			if (stacked)
			{
				// A stacked layout pushes the split container down by one more font height plus 10
				// to make room for the second row.
				split_top += GCM.app_font.Height + 10;
			}

			splitContainer1.Location = new System.Drawing.Point( gap, split_top );
			// Height fills the client area below the container's top.
			splitContainer1.Height = ClientSize.Height - splitContainer1.Location.Y;

			mainTreeView.Size = new System.Drawing.Size( splitContainer1.Panel1.Width - gap, splitContainer1.Panel1.Height - gap );
			mainPanel.Size = new System.Drawing.Size( splitContainer1.Panel2.Width - gap, splitContainer1.Panel2.Height - gap );

			topToolStripTabPageButtons.set_size_location_and_font();

			topToolStripTabPageButtons.Visible = true;

			GC.KeepAlive( this );
		}
		// 
		// _ask_user_to_save_before_close
		// 
		private bool _ask_user_to_save_before_close()
		{
			if (!this.is_saved && valid_license)
			{
				// Only asked when there are unsaved changes and a valid license; in every other
				// case the method returns true without asking.
				using var mb = new AppMessageBoxQuestion( "Do you want to save the existing Project?", "save" );
				if (mb.DialogResult == DialogResult.Yes)
				{
					// Yes runs Save As. If the project is still unsaved afterwards, for example
					// because the file dialog was cancelled, the caller is told to stop.
					save_to_file( true );
					if (!this.is_saved)
						return false;
				}
				else
				{
					// Cancel stops the caller; No falls through and returns true, dropping the
					// changes.
					if (mb.DialogResult == DialogResult.Cancel)
					{
						GC.KeepAlive( this );
						return false;
					}

				}

			}
			return true;

		}
		// 
		// Dispose
		// 
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing)
		{
			// The disposing path releases managed resources and the finalizer path releases native
			// ones. Each path calls base.Dispose in a finally block, so the base cleanup still
			// runs if the release throws.
			if (disposing)
			{
				try
				{
					release_managed_resources();
				}
				finally
				{
					base.Dispose( true );
				}

			}
			else
			{
				try
				{
					release_native_resources();
				}
				finally
				{
					base.Dispose( false );
				}

			}

		}
	} // class MainForm
} // namespace MELDANO
