using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;


public partial class objBox : System.Windows.Forms.Panel
{
	public		 Panel parent_panel ;
	public unsafe Node* repr_node ;
	public		 List<ManagedNode> layered_box_nodes = new List<ManagedNode> () ;
	public		 string repr_node_uid ;
	public		Button validityButton, commentButton;
	public		ContextMenuStrip contextMenu ;

	public		 string title_lbl_txt ;
	public		 Font titleFont ;
	public		 Panel hor_line_pnl ;
	public		 AppScrollLabel content_txt_box ;
	public		 int x_loc;
	public		 int y_loc;
	public		 int h_size;
	public		 int v_size;
	public		 int split_location ;
	public		 int tfh ;
	public		 ToolTip tooltip ;
	public	 MouseEventHandler cbn_mc ;
	public	 MouseEventHandler tll_mc ;
	public	 MouseEventHandler ctb_mc ;

	public	 EventHandler ctxt_eh ;
	public	EventHandler soc_eh ;
	public	EventHandler deo_eh ;
	public	EventHandler dec_eh ;
	public	EventHandler mtt_eh ;
	public	EventHandler sro_eh ;
	public	EventHandler sid_eh ;
	public	EventHandler hsn_eh ;

	public	EventHandler dc_eh ;

	


	public ToolStripMenuItem 
				menuItemCopyText,
				menuItemSelectObj,
				menuItemDeSelectObj,
				menuItemDelete,
				menuItemModifyTooltip,
				menuItemShowRelatedObj,
				menuItemShowUID,
				menuItemHideShowNodes
				;


	 Color _back_color ;
	 Color _fore_color ;
	 Color _border_color ;

	public unsafe objBox (Node* nd, Panel ptp, int x_loc, int y_loc, int h_size, int v_size)
	{
		try
		{
			if (GCM.mf == null)
			{
				return ; // do not draw boxes until mf has been instantiated 
			}

			parent_panel = ptp ;
			repr_node = nd ;
			this.x_loc = x_loc ;
			this.y_loc = y_loc ;
			this.h_size = h_size ;
			this.v_size = v_size ;

			InitializeComponents();
		}
		catch
		{
			base.Dispose (true) ;
			throw ;
		}
	}

	private unsafe void release_box ()
	{
		repr_node = null ;
		parent_panel = null ;

		// clean this up
		{
			Module1.dispose_menu_item (this.menuItemCopyText, this.ctxt_eh) ;
			Module1.dispose_menu_item (this.menuItemSelectObj, this.soc_eh) ;
			Module1.dispose_menu_item (this.menuItemDeSelectObj, this.deo_eh) ;
			Module1.dispose_menu_item (this.menuItemDelete, this.dec_eh) ;
			Module1.dispose_menu_item (this.menuItemModifyTooltip, this.mtt_eh) ;
			Module1.dispose_menu_item (this.menuItemShowRelatedObj, this.sro_eh) ;
			Module1.dispose_menu_item (this.menuItemShowUID, this.sid_eh) ;
			Module1.dispose_menu_item (this.menuItemHideShowNodes, this.hsn_eh) ;

			if (this.content_txt_box != null)
			{ if (this.dc_eh != null) { content_txt_box.DoubleClick -= dc_eh ; } }
			if (this.dc_eh != null)
			{ this.DoubleClick -= dc_eh ; this.dc_eh = null ; }
			if (this.commentButton != null)
			{ if (this.cbn_mc != null)
			  { this.commentButton.MouseClick -= this.cbn_mc ; this.cbn_mc = null ; }
			}
			if (this.content_txt_box != null)
			{ if (this.ctb_mc != null)
			  { this.content_txt_box.MouseClick -= this.ctb_mc ; this.ctb_mc = null ; }
			}
			if (this.tll_mc != null)
			{ this.MouseClick -= this.tll_mc ; this.tll_mc = null ; }
		}

		if (this.tooltip != null)
		{ this.tooltip.RemoveAll () ;
		  this.tooltip.Dispose () ;
		  this.tooltip = null ; }


		if (this.contextMenu != null)
		{ this.contextMenu.Items.Clear () ;
		  this.contextMenu.Dispose () ;
		  this.contextMenu = null ; }

		if (this.titleFont != null) { this.titleFont.Dispose () ; this.titleFont = null ; }

		foreach (ManagedNode nd in layered_box_nodes)
		{
			nd.nd = null ;
			nd.Dispose () ;
		}
		this.layered_box_nodes.Clear () ; 

		GC.KeepAlive (this) ;
	}

	public Point get_lwr_pt ()
	{
		Point pt = new Point ((int) (h_size*0.5 + x_loc), v_size + y_loc) ;

		GC.KeepAlive (this) ;
		return pt ;
	}
	public Point get_upr_pt ()
	{
		Point pt = new Point ((int) (h_size*0.5 + x_loc), y_loc) ;

		GC.KeepAlive (this) ;
		return pt ;
	}
	public Point get_lh_pt ()
	{
		Point pt = new Point (x_loc, (int) (v_size*0.5 + y_loc)) ;

		GC.KeepAlive (this) ;
		return pt ;
	}
	public Point get_rh_pt ()
	{
		Point pt = new Point (h_size + x_loc, (int) (v_size*0.5 + y_loc)) ;

		GC.KeepAlive (this) ;
		return pt ;
	}
	public Point get_diaLoc ()
	{
		Point dialoc = new Point (x_loc, y_loc+10) ;
		Point dialocWin = this.parent_panel.PointToScreen (dialoc) ;

		GC.KeepAlive (this) ;
		return dialocWin ;
	}

	public void set_font (Font font_in)
	{

		if (this.titleFont != null)
		{ this.titleFont.Dispose () ;
		  this.titleFont = null ; }
		this.titleFont = new System.Drawing.Font (font_in, FontStyle.Bold) ;

		this.tfh = this.titleFont.Height ;
		this.split_location = tfh + 7 ;

		if (content_txt_box != null)
		{
			content_txt_box.font = font_in ;
			content_txt_box.Location = new Point (3, this.split_location + 2) ;
			content_txt_box.Size = new Size (
										h_size - (GCM.box_border_thickness+2)*2,
										-3*2 -split_location +v_size) ;
			set_font_sizing () ;
		}
	}
	public void set_font_sizing ()
	{
		hor_line_pnl.Width = h_size - GCM.box_border_thickness ;
		hor_line_pnl.Height = GCM.box_border_thickness ;
		hor_line_pnl.Location = new Point (GCM.box_border_thickness, split_location) ;

		/* label includes 1 px border line. DO NOT remove these 1 px. */
		this.validityButton.Size = new Size (tfh-2, tfh-2) ;
		this.validityButton.Location = new Point (-5-tfh*2+h_size,3) ;

		this.commentButton.Size = new Size (tfh, tfh) ;
		this.commentButton.Location = new Point (-6-tfh+h_size,3) ;
		this.set_comment_icon () ;
		this.set_validity_icon () ;
	}

	public void add_hide_show_context_menu_item ()
	{
		Module1.end_with_separator (this.contextMenu.Items) ;
		menuItemHideShowNodes = new ToolStripMenuItem ("Hide or Show Nodes") ;
			hsn_eh = new EventHandler(MenuItemHideShowNodes_Click);
			menuItemHideShowNodes.Click += hsn_eh;
		contextMenu.Items.Add(menuItemHideShowNodes);

		GC.KeepAlive (this) ;
	}

	void set_colors (ref Color back_color, ref Color fore_color, ref Color border_color)
	{
		_back_color = back_color ;
		_fore_color = fore_color ;
		_border_color = border_color ;

		this.content_txt_box.BackColor = this._back_color ;
		this.content_txt_box.ForeColor = this._fore_color ; 
		
		GC.KeepAlive (this) ;
	}

	private void objBox_MouseClick (object sender, MouseEventArgs e)
	{
		if (e.Button == System.Windows.Forms.MouseButtons.Right)
		{
			this.contextMenu.Show ((Control) sender, e.Location) ;
		}
		GC.KeepAlive (this) ;
	}
	private unsafe void commentButton_Click (object sender, MouseEventArgs e)
	{
		if (this.repr_node != null)
		{
			Point diaLocWin = get_diaLoc () ;
			diaLocWin.X += this.h_size+5 ;
			diaLocWin.Y -= 10 ;

			objComments dia1 = new objComments (this, repr_node, diaLocWin) ;
		}
	}
	
	private unsafe void MenuItemShowRelatedObj_Click (object sender, EventArgs e)
	{
		if (this.repr_node != null)
		{
			Point diaLocWin = get_diaLoc () ;

			ShowRelatedObjects dia3 = new ShowRelatedObjects (repr_node, diaLocWin) ;
			dia3.Show () ;
		}
		GC.KeepAlive (this) ;
	}

	protected override void OnPaint (PaintEventArgs e)
	{
		using (GraphicsPath roundRect = new GraphicsPath ())
		using( GraphicsPath square = new GraphicsPath())
		using (GraphicsPath Rect = new GraphicsPath ())
		using (Pen pen = new Pen (_border_color, GCM.box_border_thickness))
		using (Brush backBrush = new SolidBrush (_back_color))
		using (Brush titleBrush = new SolidBrush (_fore_color))
		{
			Graphics gfx = e.Graphics;
			gfx.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			int box_border_thickness = GCM.box_border_thickness ; /* border width */
			int lblheight = (int) (GCM.mp_font.Height*0.5);

			int inner_w = base.Width - box_border_thickness;
			int inner_h = base.Height - box_border_thickness;
			int arc_d = (lblheight-box_border_thickness)*2;
			roundRect.AddArc (box_border_thickness, box_border_thickness, arc_d,arc_d, 180,90);
			roundRect.AddArc (inner_w-arc_d-box_border_thickness, box_border_thickness, arc_d,arc_d, 270,90);
			roundRect.AddArc (inner_w-arc_d-box_border_thickness, inner_h - arc_d - box_border_thickness, arc_d,arc_d, 0,90);
			roundRect.AddArc (box_border_thickness, inner_h-arc_d-box_border_thickness, arc_d,arc_d, 90,90);
			roundRect.CloseAllFigures ();

			int s = lblheight*2;
			square.AddArc (0, 0, s,s, 180,90);
			square.AddArc (inner_w - s, 0, s,s, 270,90);
			square.AddArc (inner_w - s, inner_h - s, s,s, 0,90);
			square.AddArc (0, inner_h - s, s,s, 90,90);
			square.CloseAllFigures ();

			s = (lblheight + box_border_thickness)*2;
			int region_arc_x = inner_w - s + box_border_thickness;
			int region_arc_y = inner_h - s + box_border_thickness;
			int mbt = -box_border_thickness;
			Rect.AddArc (mbt, mbt,s,s, 180,90);
			Rect.AddArc (region_arc_x, mbt, s,s, 270,90);
			Rect.AddArc (region_arc_x, region_arc_y, s,s, 0,90);
			Rect.AddArc (mbt, region_arc_y, s,s, 90,90);
			Rect.CloseAllFigures ();
			
			this.Region = new System.Drawing.Region (Rect);
			gfx.FillPath (backBrush, roundRect);
			gfx.DrawPath (pen, square);
			e.Graphics.DrawString (title_lbl_txt, titleFont, titleBrush, new PointF (3.0F, 4.0F));
		}
		GC.KeepAlive (this) ;
	}
	[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
	protected override void Dispose ([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			try
			{
				release_box () ;
			}
			finally
			{
				base.Dispose (true) ;
			}
		}
		else
		{
			base.Dispose (false) ;
		}
	}
}

// -----------------------------------------------
//    objBoxARG , objBoxDPR , objBoxOPT
// -----------------------------------------------
partial class objBoxARG : objBox
{
	public unsafe Argument* arg_ptr ;

		EventHandler evs_eh ;
		EventHandler ter_eh ;
		EventHandler ucr_eh ;
		EventHandler aec_eh ;
		EventHandler lec_eh ;
		EventHandler ule_eh ;
		EventHandler arc_eh ;
		EventHandler agc_eh ;


	private ToolStripMenuItem 
				menuItemEditValidates,
				menuItemLinkToExistReq,
				menuItemUnlinkChildReq,
				menuItemAddEv,
				menuItemLinkEv,
				menuItemUnlinkEv,
				menuItemAddReq,
				menuItemAddGoal
				; 

	private unsafe void release_arg ()
	{
		arg_ptr = null ;

		// clean this up
		{
			Module1.dispose_menu_item (this.menuItemAddReq, this.arc_eh) ;
			Module1.dispose_menu_item (this.menuItemAddGoal, this.agc_eh) ;
			Module1.dispose_menu_item (this.menuItemEditValidates, this.evs_eh) ;
			Module1.dispose_menu_item (this.menuItemLinkToExistReq, this.ter_eh) ;
			Module1.dispose_menu_item (this.menuItemUnlinkChildReq, this.ucr_eh) ;
			Module1.dispose_menu_item (this.menuItemAddEv, this.aec_eh) ;
			Module1.dispose_menu_item (this.menuItemLinkEv, this.lec_eh) ;
			Module1.dispose_menu_item (this.menuItemUnlinkEv, this.ule_eh) ;
		}

		GC.KeepAlive (this) ;
	}
	
	[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
	protected override void Dispose ([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			try
			{
				release_arg () ;
			}
			finally
			{
				base.Dispose (true) ;
			}
		}
		else
		{
			base.Dispose (false) ;
		}
	}
}

// --------------------

partial class objBoxVerbCapBase : objBox
{
    public unsafe VerbCapBase *vc_ptr ;

		EventHandler bcs_eh ;
		EventHandler bcv_eh ;
		EventHandler bcc_eh ;


	private ToolStripMenuItem 
				menuItemChangeSubject,
				menuItemChangeVerb,
				menuItemChangeCapability
				;

	private unsafe void release_verb_cap ()
	{
		vc_ptr = null ;

		// clean this
		{
			Module1.dispose_menu_item (this.menuItemChangeSubject, this.bcs_eh) ;
			Module1.dispose_menu_item (this.menuItemChangeVerb, this.bcv_eh) ;
			Module1.dispose_menu_item (this.menuItemChangeCapability, this.bcc_eh) ;
		}

		GC.KeepAlive (this) ;
	}
	
	[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
	protected override void Dispose ([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			try
			{
				release_verb_cap () ;
			}
			finally
			{
				base.Dispose (true) ;
			}
		}
		else
		{
			base.Dispose (false) ;
		}
	}
}

// --------------------

partial class objBoxVerbCapParBase : objBoxVerbCapBase
{
    private unsafe VerbCapParamBase *vcp_ptr ;

		EventHandler bcp_eh ;
		EventHandler bmg_eh ;
		EventHandler bew_eh ;
		EventHandler bmf_eh ;


	private ToolStripMenuItem 
				menuItemChangeParam,
				menuItemMakeGoal,
				menuItemEditGoalWeight,
				menuItemMakeFunctional
				;

	private unsafe void release_verb_cap_par ()
	{
		this.vcp_ptr = null ;

		// clean this
		{
			Module1.dispose_menu_item (this.menuItemChangeParam, this.bcp_eh) ;
			Module1.dispose_menu_item (this.menuItemMakeGoal, this.bmg_eh) ;
			Module1.dispose_menu_item (this.menuItemEditGoalWeight, this.bew_eh) ;
			Module1.dispose_menu_item (this.menuItemMakeFunctional, this.bmf_eh) ;
		}

		GC.KeepAlive (this) ;
	}
	
	[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
	protected override void Dispose ([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			try
			{
				release_verb_cap_par () ;
			}
			finally
			{
				base.Dispose (true) ;
			}
		}
		else
		{
			base.Dispose (false) ;
		}
	}
}

// -----------------------------------------------
//   objBoxEVD
// -----------------------------------------------

partial class objBoxEVD : objBoxVerbCapParBase
{
	public unsafe Evidence *evd_ptr ;

		  EventHandler crl_eh ;
		  EventHandler crc_eh ;
		  EventHandler vbc_eh ;

	private ToolStripMenuItem 
				menuItemChangeReadyLvl,
				menuItemChangeRef
				;


	public unsafe objBoxEVD (Node* nd, Panel ppnl, int x_loc, int y_loc, int h_size, int v_size) : base (nd, ppnl, x_loc, y_loc, h_size, v_size) 
	{
		try
		{
			this.evd_ptr = (Evidence*) this.repr_node ;

			this.menuItemChangeReadyLvl = new ToolStripMenuItem (GCM.objBoxEVDChangeReadyLvl_txt) ;
				this.crl_eh = new EventHandler(MenuItemChangeReadinessLvl_Click);
				this.menuItemChangeReadyLvl.Click += this.crl_eh;
				this.menuItemChangeReadyLvl.ToolTipText = GCM.objBoxEVDChangeReadyLvl_ttt ;
			this.contextMenu.Items.Add(this.menuItemChangeReadyLvl);

			this.menuItemChangeRef = new ToolStripMenuItem (GCM.objBoxEVDChangeRef_txt) ;
				this.crc_eh = new EventHandler(MenuItemChangeRef_Click);
				this.menuItemChangeRef.Click += this.crc_eh;
				this.menuItemChangeRef.ToolTipText = GCM.objBoxEVDChangeRef_ttt ;
			this.contextMenu.Items.Add(this.menuItemChangeRef);

			this.add_objbox_context_menu_items () ;

		    dc_eh = new EventHandler(objBoxEVD_DoubleClick); this.DoubleClick += this.dc_eh; this.content_txt_box.DoubleClick += this.dc_eh;

			vbc_eh = new EventHandler(MenuItemChangeReadinessLvl_Click); this.validityButton.Click += this.vbc_eh;

			GC.KeepAlive (this) ;
		}
		catch
		{
			base.Dispose (true) ;
			throw ;
		}
	}
	
	private unsafe void release_evd ()
	{
		this.evd_ptr = null ;

		// clean this
		{
			Module1.dispose_menu_item (menuItemChangeReadyLvl, this.crl_eh) ;
			Module1.dispose_menu_item (menuItemChangeRef, this.crc_eh) ;

			Module1.remove_click_handler (this.validityButton, this.vbc_eh) ;
		}

		GC.KeepAlive (this) ;
	}
	
	[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
	protected override void Dispose ([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			try
			{
				release_evd () ;
			}
			finally
			{
				base.Dispose (true) ;
			}
		}
		else
		{
			base.Dispose (false) ;
		}
	}
}

// --------------------

partial class objBoxDPR : objBox
{
	public unsafe DesignProblem *dpr_ptr ;

		  EventHandler rpr_eh ;
		  EventHandler apr_eh ;
		  EventHandler aco_eh ;
		  EventHandler aip_eh ;
		  EventHandler aia_eh ;


	private ToolStripMenuItem 
				menuItemRemoveParentReq,
				menuItemAddParentReq,
				menuItemAddChildOption,
				menuItemAIpromptOnClipboard,
				menuItemAIanswerFromClipboard
				;


	public unsafe objBoxDPR (Node* nd, Panel ppnl, int x_loc, int y_loc, int h_size, int v_size) : base (nd, ppnl, x_loc, y_loc, h_size, v_size) 
	{
		try
		{
			this.dpr_ptr = (DesignProblem*) this.repr_node ;

			menuItemRemoveParentReq = new ToolStripMenuItem (GCM.objBoxDPRRemoveParentReq_txt) ;
				rpr_eh = new EventHandler(MenuItemRemoveParentReq_Click);
				menuItemRemoveParentReq.Click += rpr_eh;
				menuItemRemoveParentReq.ToolTipText = GCM.objBoxDPRRemoveParentReq_ttt ;
			contextMenu.Items.Add(menuItemRemoveParentReq);

			menuItemAddParentReq = new ToolStripMenuItem (GCM.objBoxDPRAddParentReq_txt);
				apr_eh = new EventHandler(MenuItemAddParentReq_Click);
				menuItemAddParentReq.Click += apr_eh;
				menuItemAddParentReq.ToolTipText = GCM.objBoxDPRAddParentReq_ttt ;
			contextMenu.Items.Add(menuItemAddParentReq);

			menuItemAddChildOption = new ToolStripMenuItem (GCM.objBoxDPRAddChildOption_txt);
				aco_eh = new EventHandler(MenuItemAddChildOption_Click);
				menuItemAddChildOption.Click += aco_eh;
				menuItemAddChildOption.ToolTipText = GCM.objBoxDPRAddChildOption_ttt ;
			contextMenu.Items.Add(menuItemAddChildOption);

			contextMenu.Items.Add("-");
			
			menuItemAIpromptOnClipboard = new ToolStripMenuItem (GCM.objBoxDPRAIpromptOnClipboard_txt);
				aip_eh = new EventHandler(MenuItemAIpromptOnClipboard_Click);
				menuItemAIpromptOnClipboard.Click += aip_eh;
				menuItemAIpromptOnClipboard.ToolTipText = GCM.objBoxDPRAIpromptOnClipboard_ttt ;
			contextMenu.Items.Add(menuItemAIpromptOnClipboard);

			menuItemAIanswerFromClipboard = new ToolStripMenuItem (GCM.objBoxDPRAIanswerFromClipboard_txt);
				aia_eh = new EventHandler(MenuItemAIanswerFromClipboard_Click);
				menuItemAIanswerFromClipboard.Click += aia_eh;
				menuItemAIanswerFromClipboard.ToolTipText = GCM.objBoxDPRAIanswerFromClipboard_ttt ;
			contextMenu.Items.Add(menuItemAIanswerFromClipboard);

			this.add_objbox_context_menu_items () ;
		}
		catch
		{
			base.Dispose (true) ;
			throw ;
		}
	}

	private unsafe void release_dpr ()
	{
		this.dpr_ptr = null ;
		
		// clean this
		{
			Module1.dispose_menu_item (menuItemRemoveParentReq, this.rpr_eh) ;
			Module1.dispose_menu_item (menuItemAddParentReq, this.apr_eh) ;
			Module1.dispose_menu_item (menuItemAddChildOption, this.aco_eh) ;
			Module1.dispose_menu_item (menuItemAIpromptOnClipboard, this.aip_eh) ;
			Module1.dispose_menu_item (menuItemAIanswerFromClipboard, this.aia_eh) ;
		}

		GC.KeepAlive (this) ;
	}
	
	
	
	[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
	protected override void Dispose ([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			try
			{
				release_dpr () ;
			}
			finally
			{
				base.Dispose (true) ;
			}
		}
		else
		{
			base.Dispose (false) ;
		}
	}
}

// -------------------

partial class objBoxOPT : objBox
{
	public unsafe Option *opt_ptr ;

		EventHandler csc_eh ;
		EventHandler aso_eh ;
		EventHandler aca_eh ;
		EventHandler acs_eh ;
		EventHandler asoir_eh ;
		EventHandler adprir_eh ;

	private ToolStripMenuItem 
				menuItemChangeSubject,
				menuItemAddSubOption,
				menuItemAddSubOptIntReq,
				menuItemAddDprIntReq,
				menuItemAddChildArgument,
				menuItemAddChildArguments
				;

	private unsafe void release_opt ()
	{
		opt_ptr = null ;
		
		// clean this
		{
			Module1.dispose_menu_item (this.menuItemChangeSubject, this.csc_eh) ;
			Module1.dispose_menu_item (this.menuItemAddSubOption, this.aso_eh) ;
			Module1.dispose_menu_item (this.menuItemAddChildArgument, this.aca_eh) ;
			Module1.dispose_menu_item (this.menuItemAddChildArguments, this.acs_eh) ;
			Module1.dispose_menu_item (this.menuItemAddSubOptIntReq, this.asoir_eh) ; 
			Module1.dispose_menu_item (this.menuItemAddDprIntReq, this.adprir_eh) ; 
		}

		GC.KeepAlive (this) ;
	}
	
	[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
	protected override void Dispose ([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			try
			{
				release_opt () ;
			}
			finally
			{
				base.Dispose (true) ;
			}
		}
		else
		{
			base.Dispose (false) ;
		}
	}
}
