using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MELDANO
{
	public partial class MainForm
	{
		public MainForm() : base()
		{
			GCM.mf = this;
			selectedNodes = new System.Collections.Generic.List<TreeNode>();
			allNodes = new System.Collections.Generic.List<TreeNode>();
			rel_obj_forms = new System.Collections.Generic.List<ShowRelatedObjects>();
			InitializeComponent();
			build_rl_image_lists();
			update_recent_files_menu();
			make_new_file();
			apply_lic_view( false );
		}

		private ToolStripMenuItem menu_item(string text, EventHandler eh, Keys keys = Keys.None)
		{
			ToolStripMenuItem mi = new ToolStripMenuItem( text );
			if (eh != null)
			{
				mi.Click += eh;
			}
			mi.ShortcutKeys = keys;
			return mi;
		}

		private ToolStripButton tool_button(string text, string tooltip, EventHandler eh)
		{
			ToolStripButton b = new ToolStripButton( text );
			b.DisplayStyle = ToolStripItemDisplayStyle.Text;
			b.ToolTipText = tooltip;
			b.Click += eh;
			return b;
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			this.resources = new ComponentResourceManager( typeof( MainForm ) );
			this.SuspendLayout();
			Point wh = Module1.screen_fraction_to_pixels( 0.8, 0.8 );
			this.Size = new Size( wh.X, wh.Y );
			this.Location = Module1.screen_fraction_to_pixels( 0.1, 0.1 );
			this.FormBorderStyle = FormBorderStyle.Sizable;
			this.KeyPreview = true;

			// menu strip in the title bar
			this.mtopMenuStripRenderer = new CustomToolStripRenderer();
			this.mtopMenuStrip = new MenuStrip();
			this.mtopMenuStrip.Renderer = this.mtopMenuStripRenderer;
			this.mtopMenuStrip.Dock = DockStyle.None;
			this.mtopMenuStrip.AutoSize = false;
			this.fileToolStripMenuItem = menu_item( "File", null );
			this.newToolStripMenuItem = menu_item( "New", newToolStripMenuItem_Click );
			this.openToolStripMenuItem = menu_item( "Open...", openToolStripMenuItem_Click );
			this.saveToolStripMenuItem = menu_item( "Save", saveToolStripMenuItem_Click );
			this.saveAsToolStripMenuItem = menu_item( "Save As...", saveAsToolStripMenuItem_Click );
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.export_pdf_ToolStripMenuItem = menu_item( "Export PDF", null );
			this.export_req_pdf_ToolStripMenuItem = menu_item( "Export Requirements PDF", null );
			this.export_reqif_ToolStripMenuItem = menu_item( "Export ReqIF", null );
			this.import_comments_ToolStripMenuItem = menu_item( "Import Comments", null );
			this.toolStripSeparator2 = new ToolStripSeparator();
			this.closeToolStripMenuItem = menu_item( "Close", closeToolStripMenuItem_Click );
			this.exitToolStripMenuItem = menu_item( "Exit", null );
			this.toolStripSeparator3 = new ToolStripSeparator();
			this.fileToolStripMenuItem.DropDownItems.AddRange( new ToolStripItem[] {
				newToolStripMenuItem, openToolStripMenuItem, saveToolStripMenuItem, saveAsToolStripMenuItem,
				toolStripSeparator1, closeToolStripMenuItem, toolStripSeparator3 } );
			this.editToolStripMenuItem = menu_item( "Edit", null );
			this.undoToolStripMenuItem = menu_item( "Undo", undoToolStripMenuItem_Click );
			this.redoToolStripMenuItem = menu_item( "Redo", redoToolStripMenuItem_Click );
			this.findToolStripMenuItem = menu_item( "Find...", findButton_Click );
			this.findCommentObjectsMenuItem = menu_item( "Find Objects with Comments", null );
			this.UIDfindToolStripMenuItem = menu_item( "Find UID", null );
			this.editToolStripMenuItem.DropDownItems.AddRange( new ToolStripItem[] { undoToolStripMenuItem, redoToolStripMenuItem, findToolStripMenuItem } );
			this.viewToolStripMenuItem = menu_item( "View", null );
			this.appearanceToolStripMenuItem = menu_item( "Appearance...", appearanceToolStripMenuItem_Click );
			this.setAppearanceAsDefaultToolStripMenuItem = menu_item( "Set Appearance as Default", null );
			this.viewToolStripMenuItem.DropDownItems.Add( appearanceToolStripMenuItem );
			this.toolsToolStripMenuItem = menu_item( "Tools", null );
			this.customizeParametersToolStripMenuItem = menu_item( "Customize Parameters...", customizeParametersToolStripMenuItem_Click );
			this.getLackingIntReqsToolStripMenuItem = menu_item( "Lacking Integration Requirements", null );
			this.reviewEvidenceToolStripMenuItem = menu_item( "Review Evidence...", reviewEvidenceToolStripMenuItem_Click );
			this.renewLicensesToolStripMenuItem = menu_item( "Renew License", renewLicensesToolStripMenuItem_Click );
			this.buyLicensesToolStripMenuItem = menu_item( "Buy License", buyLicensesToolStripMenuItem_Click );
			this.toolsToolStripMenuItem.DropDownItems.AddRange( new ToolStripItem[] {
				customizeParametersToolStripMenuItem, reviewEvidenceToolStripMenuItem, new ToolStripSeparator(),
				renewLicensesToolStripMenuItem, buyLicensesToolStripMenuItem } );
			this.helpToolStripMenuItem = menu_item( "Help", null );
			this.aboutToolStripMenuItem = menu_item( "About", aboutToolStripMenuItem_Click );
			this.privacyPolicyToolStripMenuItem = menu_item( "Privacy Policy", privacyPolicyToolStripMenuItem_Click );
			this.examplesToolStripMenuItem = menu_item( "Examples", null );
			this.createExplainObjToolStripMenuItem = menu_item( "Explain Objects", createExplainObjToolStripMenuItem_Click );
			this.gateExampleToolStripMenuItem = menu_item( "Gate", gateExampleToolStripMenuItem_Click );
			this.examplesToolStripMenuItem.DropDownItems.AddRange( new ToolStripItem[] { createExplainObjToolStripMenuItem, gateExampleToolStripMenuItem } );
			this.explainToolStripMenuItem = menu_item( "Explain...", explainToolStripMenuItem_Click );
			this.helpToolStripMenuItem.DropDownItems.AddRange( new ToolStripItem[] {
				aboutToolStripMenuItem, privacyPolicyToolStripMenuItem, examplesToolStripMenuItem, explainToolStripMenuItem } );
			this.mtopMenuStrip.Items.AddRange( new ToolStripItem[] {
				fileToolStripMenuItem, editToolStripMenuItem, viewToolStripMenuItem, toolsToolStripMenuItem, helpToolStripMenuItem } );
			this.tb_pnl.Controls.Add( this.mtopMenuStrip );

			// standard tool strip
			this.standardToolStripRenderer = new CustomToolStripRenderer();
			this.standardToolStrip = new ToolStrip();
			this.standardToolStrip.Renderer = this.standardToolStripRenderer;
			this.standardToolStrip.Dock = DockStyle.None;
			this.standardToolStrip.GripStyle = ToolStripGripStyle.Hidden;
			this.newToolStripButton = tool_button( "New", "New project (Ctrl+N)", newToolStripButton_Click );
			this.openToolStripButton = tool_button( "Open", "Open a project (Ctrl+O)", openToolStripButton_Click );
			this.saveToolStripButton = tool_button( "Save", "Save the project (Ctrl+S)", saveToolStripButton_Click );
			this.saveAsToolStripButton = tool_button( "Save As", "Save the project as", saveAsToolStripButton_Click );
			this.undoButton = tool_button( "Undo", "Undo (Ctrl+Z)", undoButton_Click );
			this.redoButton = tool_button( "Redo", "Redo (Ctrl+Y)", redoButton_Click );
			this.findToolStripButton = tool_button( "Find", "Find objects (Ctrl+F)", findButton_Click );
			this.UIDfindToolStripButton = new ToolStripButton( "UID" );
			this.toolStripFilterComboBox = new AppComboBox();
			this.toolStripFilterComboBoxHost = new ToolStripControlHost( this.toolStripFilterComboBox );
			this.screenshotToolStripButton = tool_button( "Screenshot", "Save an image of the panel (Ctrl: to the clipboard)", screenshotButton_Click );
			this.screengrabToolStripButton = tool_button( "Grab", "Save an image of a screen area (Ctrl: to the clipboard)", screengrabButton_Click );
			this.decreaseFontToolStripButton = tool_button( "A-", "Smaller font", decreaseFontToolStripButton_Click );
			this.increaseFontToolStripButton = tool_button( "A+", "Larger font", increaseFontToolStripButton_Click );
			this.zoomInToolStripButton = tool_button( "Zoom+", "Zoom in", zoomInToolStripButton_Click );
			this.zoomResetToolStripButton = tool_button( "100%", "Reset the zoom", zoomResetToolStripButton_Click );
			this.zoomOutToolStripButton = tool_button( "Zoom-", "Zoom out", zoomOutToolStripButton_Click );
			this.standardToolStrip.Items.AddRange( new ToolStripItem[] {
				newToolStripButton, openToolStripButton, saveToolStripButton, saveAsToolStripButton, new ToolStripSeparator(),
				undoButton, redoButton, findToolStripButton, new ToolStripSeparator(),
				screenshotToolStripButton, screengrabToolStripButton, new ToolStripSeparator(),
				decreaseFontToolStripButton, increaseFontToolStripButton, zoomInToolStripButton, zoomResetToolStripButton, zoomOutToolStripButton } );
			this.Controls.Add( this.standardToolStrip );

			// dialogs
			this.openFileDialog = new OpenFileDialog();
			this.openFileDialog.Filter = "Galvovia projects (*.gvp)|*.gvp|All files (*.*)|*.*";
			this.saveFileDialog = new SaveFileDialog();
			this.saveFileDialog.Filter = this.openFileDialog.Filter;
			this.export_reqifFileDialog = new SaveFileDialog();
			this.export_pdfFileDialog = new SaveFileDialog();
			this.export_imageFileDialog = new SaveFileDialog();
			this.export_imageFileDialog.Filter = "PNG image (*.png)|*.png|JPEG image (*.jpg)|*.jpg|Bitmap (*.bmp)|*.bmp|PDF (printer)|*.pdf";

			// tab-page buttons
			this.topToolStripTabPageButtons = new TabPageButtonsPanel( this );
			this.Controls.Add( this.topToolStripTabPageButtons );

			// tree view and object panel
			this.splitContainer1 = new SplitContainer();
			this.splitContainer1.Anchor = AnchorStyles.None;
			this.splitContainer1.SplitterMoved += new SplitterEventHandler( splitContainer1_SplitterMoved );
			this.mainTreeView = new TreeView();
			this.mainTreeView.Location = new Point( GCM.box_border_thickness, GCM.box_border_thickness );
			this.mainTreeView.BorderStyle = BorderStyle.None;
			this.mainTreeView.HideSelection = false;
			this.mainTreeView.MouseClick += new MouseEventHandler( mainTreeView_MouseClick );
			this.treeViewMenuRenderer = new CustomToolStripRenderer();
			this.treeViewMenu = new ContextMenuStrip( this.components );
			this.treeViewMenu.Renderer = this.treeViewMenuRenderer;
			this.treeMenuItemShowRelatedObj = menu_item( "Show related objects", treeMenuItemShowRelatedObj_Click );
			this.treeMenuItemEditComment = menu_item( "Edit comments", treeMenuItemEditComments_Click );
			this.treeViewMenu.Items.AddRange( new ToolStripItem[] { treeMenuItemShowRelatedObj, treeMenuItemEditComment } );
			this.splitContainer1.Panel1.Controls.Add( this.mainTreeView );
			this.mainPanel = new Panel();
			this.mainPanel.Location = new Point( GCM.box_border_thickness, GCM.box_border_thickness );
			this.mainPanel.AutoScroll = true;
			this.mainScrollPanel = new Panel();
			this.mainScrollPanel.Location = new Point( 0, 0 );
			this.mainPanel.Controls.Add( this.mainScrollPanel );
			this.splitContainer1.Panel2.Controls.Add( this.mainPanel );
			this.Controls.Add( this.splitContainer1 );

			this.comment_plus_10 = (Image)resources.GetObject( "comment_plus_10" );
			this.comment_plus_75 = (Image)resources.GetObject( "comment_plus_75" );
			this.comment_text_10 = (Image)resources.GetObject( "comment_text_10" );
			this.comment_text_75 = (Image)resources.GetObject( "comment_text_75" );
			this.comment_delete_10 = (Image)resources.GetObject( "comment_delete_10" );
			this.comment_delete_75 = (Image)resources.GetObject( "comment_delete_75" );
			this.Resize += new EventHandler( mainResize );
			this.Shown += new EventHandler( mainResize );
			this.ResumeLayout( false );
		}

		// a new empty project replaces the current one
		public unsafe void create_new_project()
		{
			unlock_current_file();
			Project* old = rp_ptr;
			rp_ptr = Module1.create_project();
			if (old != null)
			{
				Module1.release_project( old );
			}
			selectedNodes.Clear();
		}

		private void release_managed_resources()
		{
			if (components != null)
			{
				components.Dispose();
			}
			release_native_resources();
		}

		private unsafe void release_native_resources()
		{
			if (rp_ptr != null)
			{
				Module1.release_project( rp_ptr );
				rp_ptr = null;
			}
		}
	}
}
