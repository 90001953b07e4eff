/*
 * Builds the object panel's views and the tree view from the project in rp_ptr, and handles Find
 * and the font and zoom buttons. Each populate_*Panel method runs between init_pop and exit_pop:
 * it picks its root nodes, usually from nodes_in_tree_order, and passes lay_out_tree a filter that
 * chooses which children each node shows. lay_out_tree places the boxes through add_box and draws
 * the lines and arrows through connect. The tree view is rebuilt from the project, and the
 * selection survives rebuilds as uids in kept_sel_uids. Font and zoom changes edit the project
 * settings within bounds, store a memento and redraw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MELDANO
{
	public partial class MainForm
	{
		// the uids of the selected nodes, kept over a rebuild of the tree
		private List<string> kept_sel_uids = new List<string>();
		// the readiness-level images of the tree view
		private ImageList rl_tree_images;

		/// <summary>
		/// Bounds for the settings' base_font_size; change_font_or_zoom clamps every step to them.
		/// </summary>
		public const int min_base_font_size = 8;
		public const int max_base_font_size = 24;
		/// <summary>
		/// Zoom is a percentage, with 100 meaning unscaled; each button press moves it by
		/// zoom_step, so 50 to 200 takes 15 presses.
		/// </summary>
		public const int min_zoom_lvl = 50;
		public const int max_zoom_lvl = 200;
		public const int zoom_step = 10;
		// the smallest box font (base size x zoom, in px) whose boxes still have room for their rounded corners
		public const int min_box_font_px = 6;

		// 
		// the views of the object panel
		// 
		public unsafe void populate_projectPanel(bool retain_scroll)
		{
			ModelProject prj = Module1.get_project( rp_ptr );
			init_pop( Module1.get_zoom( rp_ptr ), retain_scroll );
			if (prj != null)
			{
				// The project is the single root, and its children are user stories, mandates and
				// requirements. A requirement is drawn only when its parent is not a requirement,
				// and design problems and lower kinds never appear in this view.
				lay_out_tree( new List<ModelNode> { prj }, n => n.children.Where( c => c.kind == NodeKind.UserStory || c.kind == NodeKind.Mandate || ( c.kind == NodeKind.Requirement && n.kind != NodeKind.Requirement ) ), null );
			}
			exit_pop();
			GC.KeepAlive( this );
		}

		public unsafe void populate_problemsPanel(bool retain_scroll)
		{
			init_pop( Module1.get_zoom( rp_ptr ), retain_scroll );
			// Every requirement becomes a root, in tree order, with a chain of requirement, design
			// problem, option below it; options are leaves here.
			List<ModelNode> roots = nodes_in_tree_order().Where( n => n.kind == NodeKind.Requirement ).ToList();
			lay_out_tree( roots, n => n.kind == NodeKind.Requirement ? n.children.Where( c => c.kind == NodeKind.DesignProblem )
				: n.kind == NodeKind.DesignProblem ? n.children.Where( c => c.kind == NodeKind.Option ) : Enumerable.Empty<ModelNode>(), null );
			exit_pop();
			GC.KeepAlive( this );
		}

		public unsafe void populate_optionsPanel(bool retain_scroll)
		{
			init_pop( Module1.get_zoom( rp_ptr ), retain_scroll );
			// Only options with a design problem parent are roots; an option that sits only under
			// another option shows up inside its parent's subtree.
			List<ModelNode> roots = nodes_in_tree_order().Where( n => n.kind == NodeKind.Option && n.parents.Any( p => p.kind == NodeKind.DesignProblem ) ).ToList();
			lay_out_tree( roots, n => n.kind == NodeKind.Option ? n.children.Where( c => c.kind == NodeKind.Option || c.kind == NodeKind.Requirement || c.kind == NodeKind.Argument )
				: Enumerable.Empty<ModelNode>(), null );
			exit_pop();
			GC.KeepAlive( this );
		}

		public unsafe void populate_validationPanel(bool retain_scroll)
		{
			init_pop( Module1.get_zoom( rp_ptr ), retain_scroll );
			List<ModelNode> roots = nodes_in_tree_order().Where( n => n.kind == NodeKind.Argument ).ToList();
			lay_out_tree( roots, n => n.kind == NodeKind.Argument ? n.children.Where( c => c.kind == NodeKind.Requirement || c.kind == NodeKind.Evidence )
				: Enumerable.Empty<ModelNode>(), null );
			exit_pop();
			GC.KeepAlive( this );
		}

		public unsafe void populate_requirementsTreePanel(bool retain_scroll)
		{
			init_pop( Module1.get_zoom( rp_ptr ), retain_scroll );
			// A requirement is a root when it has no parent other than mandates or user stories,
			// which includes a requirement with no parents at all.
			List<ModelNode> roots = nodes_in_tree_order().Where( n => n.kind == NodeKind.Requirement && !n.parents.Any( p => p.kind != NodeKind.Mandate && p.kind != NodeKind.UserStory ) ).ToList();
			// The children skip the design problems, options and arguments in between and connect
			// requirement to requirement directly.
			lay_out_tree( roots, n => n.kind == NodeKind.Requirement ? requirements_below( n ) : Enumerable.Empty<ModelNode>(), null );
			exit_pop();
			GC.KeepAlive( this );
		}

		public unsafe void populate_vPanel(bool retain_scroll)
		{
			init_pop( Module1.get_zoom( rp_ptr ), retain_scroll );
			List<ModelNode> roots = nodes_in_tree_order().Where( n => n.kind == NodeKind.UserStory ).ToList();
			// Left to right, with one column per kind from v_column; children whose kind gives -1
			// are left out.
			lay_out_tree( roots, n => n.children.Where( c => v_column( c ) >= 0 ), v_column );
			exit_pop();
			GC.KeepAlive( this );
		}

		// V view columns: user stories | mandates | requirements | design problems | options | arguments | evidence
		private static int v_column(ModelNode n)
		{
			switch (n.kind)
			{
				case NodeKind.UserStory: return 0;
				case NodeKind.Mandate: return 1;
				case NodeKind.Requirement: return 2;
				case NodeKind.DesignProblem: return 3;
				case NodeKind.Option: return 4;
				case NodeKind.Argument: return 5;
				case NodeKind.Evidence: return 6;
				// -1 marks kinds the V view does not draw.
				default: return -1;
			}
		}

		// the requirements reached from a requirement through design problems, options and arguments
		private static List<ModelNode> requirements_below(ModelNode req)
		{
			List<ModelNode> found = new List<ModelNode>();
			// Seeding seen with req keeps a cycle that leads back to req from listing req under
			// itself.
			HashSet<ModelNode> seen = new HashSet<ModelNode> { req };
			void walk(ModelNode n)
			{
				if (!seen.Add( n ))
				{
					return;
				}
				// The walk stops at the first requirement on each path: for A, design problem, B,
				// design problem, C, only B is found under A, and C is found later under B.
				if (n.kind == NodeKind.Requirement)
				{
					found.Add( n );
					return;
				}
				if (n.hide_children)
				{
					return;
				}
				foreach (ModelNode c in n.children)
				{
					walk( c );
				}
			}
			foreach (ModelNode c in req.children)
			{
				walk( c );
			}
			return found;
		}

		// every live node of the project, the project first, then depth first along the children
		private unsafe List<ModelNode> nodes_in_tree_order()
		{
			List<ModelNode> order = new List<ModelNode>();
			ModelProject prj = Module1.get_project( rp_ptr );
			if (prj == null)
			{
				return order;
			}
			// A node reached through several parents is listed once, at its first encounter.
			HashSet<ModelNode> seen = new HashSet<ModelNode>();
			void walk(ModelNode n)
			{
				if (!seen.Add( n ))
				{
					return;
				}
				order.Add( n );
				foreach (ModelNode c in n.children)
				{
					walk( c );
				}
			}
			walk( prj );
			// Nodes in prj.nodes that cannot be reached from the project are appended here, each
			// with its subtree.
			foreach (ModelNode n in prj.nodes)
			{
				walk( n );
			}
			return order;
		}

		// the one layout of every view: a tree of boxes, top-down (column == null, the level is the depth)
		// or left to right (the level is column(node), each node in a row of its own above its children);
		// lines and an arrow lead from a parent to each child
		private void lay_out_tree(List<ModelNode> roots, Func<ModelNode, IEnumerable<ModelNode>> kids, Func<ModelNode, int> column)
		{
			int w = GCM.w_box;
			int h = GCM.h_box;
			int margin = GCM.mp_font != null ? GCM.mp_font.Height : 10;
			bool horizontal = column != null;
			// For example, with w 100 and h 40, top-down gives level_step 80, row_gap 10 and
			// cross_step 116, while left to right gives level_step 150 and cross_step 50.
			int level_step = horizontal ? w + Math.Max( 40, w / 2 ) : h + Math.Max( 40, h / 2 );
			int row_gap = Math.Max( 10, h / 4 );
			int cross_step = horizontal ? h + row_gap : w + Math.Max( 10, w / 6 );
			int next_slot = 0;
			// path holds only the current chain of ancestors. It blocks cycles, but a node with
			// two parents is still placed, and drawn, once under each.
			HashSet<ModelNode> path = new HashSet<ModelNode>();

			// places n and its subtree; returns the box
			objBox place(ModelNode n, int level)
			{
				// Left to right, the row is taken before the children are placed, so a parent's
				// row lies above all of its descendants' rows.
				int cross = next_slot;
				if (horizontal)
				{
					next_slot += cross_step;
				}
				path.Add( n );
				List<objBox> kid_boxes = new List<objBox>();
				if (!n.hide_children)
				{
					foreach (ModelNode c in kids( n ).ToList())
					{
						if (path.Contains( c ))
						{
							continue;
						}
						kid_boxes.Add( place( c, horizontal ? column( c ) : level + 1 ) );
					}
				}
				path.Remove( n );

				// Top-down, a leaf takes the next free slot, and a parent is centred over its
				// children instead.
				if (!horizontal && kid_boxes.Count == 0)
				{
					next_slot += cross_step;
				}
				else if (!horizontal)
				{
					// Children at slots 0 and 116 have x_loc margin and margin+116; their midpoint
					// less the margin is 58, and x adds the margin back, which centres the parent.
					cross = ( kid_boxes[0].x_loc + kid_boxes[kid_boxes.Count - 1].x_loc ) / 2 - margin;
				}
				int x = margin + ( horizontal ? level * level_step : cross );
				int y = margin + ( horizontal ? cross : level * level_step );
				objBox r = add_box( n, x, y, w, h );
				// path now holds only n's ancestors, so lane counts those in n's column, for
				// example 1 when a parent option sits in the same column.
				int lane = horizontal ? path.Count( a => Math.Max( 0, column( a ) ) == level ) : 0;
				foreach (objBox kb in kid_boxes)
				{
					connect( r, kb, horizontal, lane, row_gap );
				}
				return r;
			}

			foreach (ModelNode root in roots)
			{
				// Each root starts with no ancestors.
				path.Clear();
				// A root whose column is -1 is put in column 0.
				place( root, horizontal ? Math.Max( 0, column( root ) ) : 0 );
			}
		}

		private unsafe objBox add_box(ModelNode n, int x, int y, int w, int h)
		{
			objBox bx = Helpers.create_obj_box( n.node, mainScrollPanel, w, h, x, y );
			// The box is added only when it is not already a child of mainScrollPanel, so it is
			// never added twice.
			if (bx != null && bx.Parent != mainScrollPanel)
			{
				mainScrollPanel.Controls.Add( bx );
			}
			return bx;
		}

		// lines from the parent box p to the child box c, an arrow head at the child; left to right,
		// the parent's lines run down its own lane right of its column (lane: the parent's ancestors
		// in that column), a child in the parent's column or left of it is entered from above
		private void connect(objBox p, objBox c, bool horizontal, int lane, int row_gap)
		{
			// Lines are at least 2 px thick, however thin the box border is.
			int t = Math.Max( 2, GCM.box_border_thickness );
			Color col = GCM.box_connect_color;
			if (horizontal)
			{
				Point ps = p.get_rh_pt();
				// A child in the parent's column or to its left is a back link and is entered from
				// above instead of from the left.
				bool back = c.x_loc <= p.x_loc;
				Point cs = back ? c.get_upr_pt() : c.get_lh_pt();
				// The vertical segment runs 10 px right of the parent plus 8 px per lane, so
				// nested parents in one column get separate lanes; lane 2 gives 26 px.
				int mid = ps.X + 10 + lane * 8;
				int y = back ? cs.Y - row_gap / 2 : cs.Y; // a back line: halfway down the gap above the child
				// The segments run out of the parent, along the lane to the child's height, and
				// then across to the child, stopping 14 px before a child entered from the left,
				// where the arrow head sits at cs.
				new AppPanel( mainScrollPanel, ps.X, ps.Y - t / 2, mid - ps.X, t, col );
				new AppPanel( mainScrollPanel, mid - t / 2, ps.Y - t / 2, t, y - ps.Y + t, col );
				new AppPanel( mainScrollPanel, Math.Min( mid, cs.X ), y - t / 2, Math.Abs( ( back ? cs.X : cs.X - 14 ) - mid ), t, col );
				// The final drop into a back child's top is drawn only when more than 14 px remain
				// above the child's point.
				if (back && cs.Y - 14 > y)
				{
					new AppPanel( mainScrollPanel, cs.X - t / 2, y, t, cs.Y - 14 - y, col );
				}
				// The last argument is 2 for a child entered from above, as in the top-down case,
				// and 1 for one entered from the left.
				ArrowHead ah = new ArrowHead( mainScrollPanel, cs.X, cs.Y, back ? 2 : 1 );
				ah.ArrowSize = ah.ArrowSize;
			}
			else
			{
				Point ps = p.get_lwr_pt();
				Point cs = c.get_upr_pt();
				// A parent bottom at 100 and a child top at 180 give a bend at 140; a child that
				// is not below the parent gets a bend 20 px above it.
				int mid = cs.Y <= ps.Y ? cs.Y - 20 : ps.Y + ( cs.Y - ps.Y ) / 2;
				// Math.Max keeps each segment at least t long, even when the boxes almost touch.
				new AppPanel( mainScrollPanel, ps.X - t / 2, ps.Y, t, Math.Max( t, mid - ps.Y ), col );
				new AppPanel( mainScrollPanel, Math.Min( ps.X, cs.X ) - t / 2, mid - t / 2, Math.Abs( cs.X - ps.X ) + t, t, col );
				new AppPanel( mainScrollPanel, cs.X - t / 2, mid, t, Math.Max( t, cs.Y - 14 - mid ), col );
				ArrowHead ah = new ArrowHead( mainScrollPanel, cs.X, cs.Y, 2 );
				ah.ArrowSize = ah.ArrowSize;
			}
		}

		// 
		// the tree view
		// 
		public unsafe void populate_mainTreeView()
		{
			// The selection must be read before Clear, since uid_of reads the Tags of the current
			// nodes.
			remember_selection( false );
			mainTreeView.BeginUpdate();
			mainTreeView.Nodes.Clear();
			allNodes.Clear();
			prepare_rl_tree_images();
			ModelProject prj = Module1.get_project( rp_ptr );
			if (prj != null)
			{
				// Only ancestors are blocked, so a node with several parents appears under each of
				// them, and allNodes can hold several TreeNodes for one uid.
				HashSet<ModelNode> path = new HashSet<ModelNode>();
				TreeNode make(ModelNode n)
				{
					TreeNode tn = new TreeNode( tree_node_text( n ) );
					tn.Tag = new ManagedNode( n.node );
					int img = rl_image_index( n );
					tn.ImageIndex = img;
					tn.SelectedImageIndex = img;
					allNodes.Add( tn );
					path.Add( n );
					foreach (ModelNode c in n.children)
					{
						if (!path.Contains( c ))
						{
							tn.Nodes.Add( make( c ) );
						}
					}
					path.Remove( n );
					return tn;
				}
				mainTreeView.Nodes.Add( make( prj ) );
				foreach (TreeNode tn in allNodes)
				{
					ModelNode n = Module1.get_node( ( (ManagedNode)tn.Tag ).nd );
					// A node is expanded unless its hide_children is set; a node that can no
					// longer be found is expanded.
					set_tree_node_expand( tn, n == null || !n.hide_children );
				}
			}
			mainTreeView.EndUpdate();
			// Only the first TreeNode for each kept uid is selected again.
			selectedNodes.RemoveAll( tn => true );
			foreach (TreeNode tn in allNodes)
			{
				if (kept_sel_uids.Contains( uid_of( tn ) ) && !selectedNodes.Any( s => uid_of( s ) == uid_of( tn ) ))
				{
					selectedNodes.Add( tn );
				}
			}
			UpdateSelectionAppearance();
			GC.KeepAlive( this );
		}

		private static string tree_node_text(ModelNode n)
		{
			// Line breaks become spaces; a 50-character text keeps its first 40 characters plus
			// "...".
			string txt = ( Module1.get_node_text( n ) ?? "" ).Replace( "\r", " " ).Replace( "\n", " " ).Trim();
			if (txt.Length > 40)
			{
				txt = txt.Substring( 0, 40 ) + "...";
			}
			string title = Module1.get_node_title( n );
			return txt.Length == 0 ? title : title + ": " + txt;
		}

		private static unsafe string uid_of(TreeNode tn)
		{
			ManagedNode mn = tn.Tag as ManagedNode;
			ModelNode n = mn == null ? null : Module1.get_node( mn.nd );
			return n == null ? null : n.uid;
		}

		// the readiness-level image lists are picked by the mandate's level; a node shows its own level
		private unsafe void prepare_rl_tree_images()
		{
			// The image size is the font height minus 2, at least 8; without app_font this gives
			// 14.
			int size = Math.Max( 8, ( GCM.app_font != null ? GCM.app_font.Height : 16 ) - 2 );
			ModelNode man = Module1.get_node( Module1.find_mandate( rp_ptr ) );
			// The mandate's readiness level is clamped to 0..9, so it always indexes one of the
			// ten lists.
			int lvl = man == null ? 0 : Math.Max( 0, Math.Min( 9, man.readiness_level ) );
			List<Image>[] lists = { rl0_ImageList, rl1_ImageList, rl2_ImageList, rl3_ImageList, rl4_ImageList, rl5_ImageList, rl6_ImageList, rl7_ImageList, rl8_ImageList, rl9_ImageList };
			// The image list is reused when the size, level and source list are unchanged.
			if (rl_tree_images != null && current_rl_image_size == size && current_rl_image_ready_lvl == lvl && current_rl_image_list == lists[lvl])
			{
				return;
			}
			current_rl_image_size = size;
			current_rl_image_ready_lvl = lvl;
			current_rl_image_list = lists[lvl] ?? new List<Image>();
			ImageList il = new ImageList();
			il.ColorDepth = ColorDepth.Depth32Bit;
			il.ImageSize = new Size( size, size );
			// Images 0..12 come from the chosen list, with a blank bitmap for any that are
			// missing; index 13 is the blank image that rl_image_index gives to nodes without a
			// level.
			for (int i = 0; i < 13; i++)
			{
				Image src = Module1.image_at( current_rl_image_list, i );
				il.Images.Add( src != null ? new Bitmap( src, size, size ) : new Bitmap( size, size ) );
			}
			il.Images.Add( new Bitmap( size, size ) ); // 13: no readiness level
			mainTreeView.ImageList = il;
			// The old list is disposed only after the tree view uses the new one.
			if (rl_tree_images != null)
			{
				rl_tree_images.Dispose();
			}
			rl_tree_images = il;
		}

		private static int rl_image_index(ModelNode n)
		{
			// Only mandates and evidence show a readiness level, clamped to 0..9, so a level of 12
			// shows image 9.
			if (n.kind == NodeKind.Mandate || n.kind == NodeKind.Evidence)
			{
				return Math.Max( 0, Math.Min( 9, n.readiness_level ) );
			}
			return 13;
		}

		// the uids of the selection: the selected nodes, or the nodes that still look selected
		private void remember_selection(bool by_color)
		{
			List<string> uids = new List<string>();
			foreach (TreeNode tn in selectedNodes)
			{
				uids.Add( uid_of( tn ) );
			}
			// by_color also counts nodes that are painted in the selection colours but are not in
			// selectedNodes.
			if (by_color)
			{
				foreach (TreeNode tn in allNodes)
				{
					if (tn.BackColor == GCM.panel_color_sel && tn.ForeColor == GCM.panel_text_color_sel)
					{
						uids.Add( uid_of( tn ) );
					}
				}
			}
			// With nothing selected and by_color false, the earlier uids are kept, so a later
			// rebuild can still restore them.
			if (uids.Count > 0 || by_color)
			{
				// Null uids, from nodes that can no longer be found, and duplicates are dropped.
				kept_sel_uids = uids.Where( u => u != null ).Distinct().ToList();
			}
		}

		public void set_obj_colors()
		{
			// The selection is captured before UpdateSelectionAppearance repaints the nodes.
			remember_selection( true );
			mainTreeView.BackColor = GCM.panel_color;
			mainTreeView.ForeColor = GCM.panel_text_color;
			mainTreeView.LineColor = GCM.box_connect_color;
			mainPanel.BackColor = GCM.panel_color;
			mainScrollPanel.BackColor = GCM.panel_color;
			UpdateSelectionAppearance();
			GC.KeepAlive( this );
		}

		public unsafe TreeNode get_from_all_nodes(std.wstring* uid)
		{
			string s = Helpers.to_managed_string( uid );
			// The first TreeNode with that uid is returned, or null when none has it.
			foreach (TreeNode tn in allNodes)
			{
				if (uid_of( tn ) == s)
				{
					return tn;
				}
			}
			return null;
		}

		public void UpdateSelectedNodesListFromProject()
		{
			// One TreeNode per kept uid is selected, the first in allNodes.
			selectedNodes.Clear();
			foreach (TreeNode tn in allNodes)
			{
				string u = uid_of( tn );
				if (kept_sel_uids.Contains( u ) && !selectedNodes.Any( s => uid_of( s ) == u ))
				{
					selectedNodes.Add( tn );
				}
			}
			UpdateSelectionAppearance();
			GC.KeepAlive( this );
		}

		// 
		// Find
		// 
		private unsafe void findButton_Click(object sender, EventArgs e)
		{
			int fh = GCM.app_font.Height;
			// The dialog sits a third of the way across the form and six font heights down, and
			// its size is given in font heights too.
			Point loc = PointToScreen( new Point( Width / 3, fh * 6 ) );
			string text;
			using (InputTextBoxDialog dlg = new InputTextBoxDialog( GCM.find_caption, GCM.find_label, "", loc, false, fh * 22, fh * 9 ))
			{
				if (dlg.ShowDialog() != DialogResult.OK)
				{
					GC.KeepAlive( this );
					return;
				}
				text = dlg.ResultText.Trim();
			}
			// Input that is blank after trimming searches nothing.
			if (text.Length == 0)
			{
				GC.KeepAlive( this );
				return;
			}
			List<ManagedNode> found = new List<ManagedNode>();
			foreach (ModelNode n in nodes_in_tree_order())
			{
				// The search is a case-insensitive substring match on the text, the uid and the
				// title.
				if (contains( Module1.get_node_text( n ), text ) || contains( n.uid, text ) || contains( Module1.get_node_title( n ), text ))
				{
					found.Add( new ManagedNode( n.node ) );
				}
			}
			if (found.Count == 0)
			{
				using (var mb = new AppMessageBoxInfo( "No object matches \"" + text + "\"." ))
				{
				}
				GC.KeepAlive( this );
				return;
			}
			// An earlier results window is closed and replaced by the new one.
			if (search_res_form != null)
			{
				ShowSearchResults old = search_res_form;
				search_res_form = null;
				old.Close();
			}
			search_res_form = new ShowSearchResults( text, found, loc );
			search_res_form.Show();
			GC.KeepAlive( this );
		}

		private static bool contains(string s, string part)
		{
			return s != null && s.IndexOf( part, StringComparison.OrdinalIgnoreCase ) >= 0;
		}

		// 
		// font size and zoom
		// 
		private unsafe void change_font_or_zoom(int font_delta, int zoom_delta, bool zoom_reset)
		{
			ModelProject prj = Module1.get_project( rp_ptr );
			if (prj == null || prj.settings == null)
			{
				return;
			}
			ProjectSettings* st = prj.settings;
			if (font_delta != 0)
			{
				// For example, base 24 plus 1 clamps back to 24, which equals the current value,
				// so the step is refused.
				int f = Math.Max( min_base_font_size, Math.Min( max_base_font_size, st->base_font_size + font_delta ) );
				if (f == st->base_font_size || !box_font_fits( f, st->zoom_lvl ))
				{
					_set_font_resize_button_enabled();
					return;
				}
				st->base_font_size = (ushort)f;
			}
			else
			{
				// Reset always returns to 100, which passes box_font_fits for any base size of 8
				// or more.
				int z = zoom_reset ? 100 : Math.Max( min_zoom_lvl, Math.Min( max_zoom_lvl, st->zoom_lvl + zoom_delta ) );
				if (z == st->zoom_lvl || !box_font_fits( st->base_font_size, z ))
				{
					_set_font_resize_button_enabled();
					return;
				}
				st->zoom_lvl = z;
			}
			// A memento is stored only after a value has actually changed, so a refused step
			// leaves none.
			Module1.save_memento( (MementoMixin*)rp_ptr, (Node*)rp_ptr );
			// A font change rescales the fonts and relays out the form, while a zoom change only
			// repopulates the main panel and keeps its scroll position.
			if (font_delta != 0)
			{
				_implement_font_scaling();
				mainResize( this, EventArgs.Empty );
			}
			else
			{
				populate_mainPanel( true );
			}
			set_saved( false );
			_set_font_resize_button_enabled();
		}

		private void decreaseFontToolStripButton_Click(object sender, EventArgs e)
		{
			change_font_or_zoom( -1, 0, false );
			GC.KeepAlive( this );
		}

		private void increaseFontToolStripButton_Click(object sender, EventArgs e)
		{
			change_font_or_zoom( 1, 0, false );
			GC.KeepAlive( this );
		}

		private void zoomInToolStripButton_Click(object sender, EventArgs e)
		{
			change_font_or_zoom( 0, zoom_step, false );
			GC.KeepAlive( this );
		}

		private void zoomResetToolStripButton_Click(object sender, EventArgs e)
		{
			change_font_or_zoom( 0, 0, true );
			GC.KeepAlive( this );
		}

		private void zoomOutToolStripButton_Click(object sender, EventArgs e)
		{
			change_font_or_zoom( 0, -zoom_step, false );
			GC.KeepAlive( this );
		}

		private static bool box_font_fits(int base_font_size, int zoom_lvl)
		{
			// base × zoom ≥ 600 means a box font of at least 6 px: base 8 at zoom 80 gives 640 and
			// fits, while zoom 70 gives 560 and is refused.
			return base_font_size * zoom_lvl >= min_box_font_px * 100;
		}

		private unsafe void _set_font_resize_button_enabled()
		{
			ModelProject prj = Module1.get_project( rp_ptr );
			if (prj == null || prj.settings == null || decreaseFontToolStripButton == null)
			{
				return;
			}
			int f = prj.settings->base_font_size;
			int z = prj.settings->zoom_lvl;
			// Each button is disabled when its next step would reach a bound or make the box font
			// too small.
			decreaseFontToolStripButton.Enabled = f > min_base_font_size && box_font_fits( f - 1, z );
			increaseFontToolStripButton.Enabled = f < max_base_font_size;
			zoomOutToolStripButton.Enabled = z > min_zoom_lvl && box_font_fits( f, z - zoom_step );
			zoomInToolStripButton.Enabled = z < max_zoom_lvl;
			zoomResetToolStripButton.Enabled = z != 100;
		}
	}
}

static partial class GCM
{
	/// <summary>
	/// The caption and label of the dialog that findButton_Click shows.
	/// </summary>
	public static string find_caption = "Find";
	public static string find_label = "Find objects whose text, title or UID contains:";
	public static string search_results_caption = "Search results";
}
