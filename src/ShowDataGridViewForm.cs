/*
 * Three Windows Forms classes show a themed, full-window DataGridView. ShowDataGridViewForm sizes
 * the window to 80% of the screen, derives header and button colours from GCM.panel_color, and
 * records which cell sits under the cursor. ShowParamForm fills rows from a natively allocated
 * Parameter, which it owns. It handles Ctrl+Z and Ctrl+Y by reloading the grid, and frees the
 * parameter when the form is disposed. ShowReferencesForm routes each grid click to adding,
 * opening or editing a Reference, then reloads the grid and saves a memento of the current
 * project. Reference and ExportSYSML are fixed-size opaque blocks that are only handled through
 * pointers.
 */
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Security.Permissions;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using IEnumerable = System.Collections.IEnumerable;

/// <summary>
/// A base form for grids; subclasses call set_clicked_cell and then read hit, click_pos and
/// clicked_cell from the same click.
/// </summary>
public class ShowDataGridViewForm: AppFormResizable {
	public DataGridView dataGridView;
	public Color header_row_color;
	public Color btn_color;
	public Color btn_sel_color;
	public DataGridView.HitTestInfo hit;
	public Point click_pos;
	public DataGridViewCell clicked_cell;
	/// <summary>
	/// If building the controls throws, the partly built form is disposed before the exception is
	/// rethrown, so its window resources are not left behind.
	/// </summary>
	public  ShowDataGridViewForm(string frm_title) : base(frm_title)
	{
		try {
		InitializeComponents();
		}
		catch {
			base.Dispose(true);
			throw;
		}
	}
	private void dispose_managed()
	{
	}
	[return: MarshalAs(UnmanagedType.U1)]
	public bool set_clicked_cell()
	{
		int col_in;
		int row_in;
		// Cursor.Position is in screen coordinates, so it is mapped into the grid's client space
		// before the hit test.
		Point p = dataGridView.PointToClient(Cursor.Position);
		hit = dataGridView.HitTest(p.X, p.Y);
		// The form's Location is added to the grid-relative point. For example, a form at (100,50)
		// and a click at (30,20) inside the grid give click_pos (130,70).
		click_pos = new Point(Location.X + p.X, Location.Y + p.Y);
		// Column and row headers report an index of -1, so only clicks on real data cells set
		// clicked_cell and return true.
		if ((hit.RowIndex >= 0) && (hit.ColumnIndex >= 0)) {
			col_in = hit.ColumnIndex;
			row_in = hit.RowIndex;
			clicked_cell = Module1.get_cell(dataGridView, row_in, col_in);
			GC.KeepAlive(this);
			return true;
		}
		else {
			clicked_cell = null;
			return false;
		}
	}
	public void InitializeComponents() {
		int width;
		int height;
		// The window is 80% of the screen in each dimension and is centred on the screen.
		Point w_h = Module1.screen_fraction_to_pixels(0.8, 0.8);
		height = w_h.Y;
		width = w_h.X;
		Size = new Size(width, height);
		StartPosition = FormStartPosition.CenterScreen;
		Module1.is_color_dark(GCM.panel_color);
		// The three colours come from panel_color with increasing arguments of 20, 30 and 40. They
		// must be set before ApplyGridTheme, which reads header_row_color.
		header_row_color = Module1.color_plus_kwhite(GCM.panel_color, 20);
		btn_color = Module1.color_plus_kwhite(GCM.panel_color, 30);
		btn_sel_color = Module1.color_plus_kwhite(GCM.panel_color, 40);
		dataGridView = new DataGridView();
		ApplyGridTheme();
		dataGridView.Dock = DockStyle.Fill;
		dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
		dataGridView.RowHeadersVisible = false;
		dataGridView.AllowUserToAddRows = false;
		dataGridView.AllowUserToResizeRows = false;
		Controls.Add(dataGridView);
		// Index 0 is the front of the z-order, and docking is laid out from the back. The Fill
		// grid therefore takes whatever space the other docked controls leave.
		Controls.SetChildIndex(dataGridView, 0);
		GC.KeepAlive(this);
	}
	public void ApplyGridTheme()
	{
		dataGridView.BackgroundColor = GCM.panel_color;
		dataGridView.GridColor = GCM.box_border_color;
		dataGridView.Font = GCM.app_font;
		dataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
		dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
		// Header visual styles must be off, or the custom header cell style below would be
		// ignored.
		dataGridView.EnableHeadersVisualStyles =  false;
		DataGridViewCellStyle customDataGridViewCellStyle = new DataGridViewCellStyle();
		customDataGridViewCellStyle.BackColor = GCM.panel_color;
		customDataGridViewCellStyle.ForeColor = GCM.panel_text_color;
		customDataGridViewCellStyle.SelectionBackColor = header_row_color;
		customDataGridViewCellStyle.SelectionForeColor = GCM.panel_text_color;
		dataGridView.DefaultCellStyle = customDataGridViewCellStyle;
		DataGridViewCellStyle customHeaderCellStyle = new DataGridViewCellStyle();
		customHeaderCellStyle.BackColor = GCM.panel_color;
		customHeaderCellStyle.ForeColor = GCM.panel_text_color;
		customHeaderCellStyle.Font = new Font(dataGridView.Font, FontStyle.Bold);
		customHeaderCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
		dataGridView.ColumnHeadersDefaultCellStyle = customHeaderCellStyle;
		dataGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
		dataGridView.RowHeadersDefaultCellStyle = customHeaderCellStyle;
		dataGridView.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
		dataGridView.CellBorderStyle = DataGridViewCellBorderStyle.Single;
		dataGridView.AdvancedCellBorderStyle.All = DataGridViewAdvancedCellBorderStyle.Single;
		dataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
		dataGridView.MultiSelect = false;
		GC.KeepAlive(this);
	}
	/// <summary>
	/// Buttons are drawn flat so that the BackColor and SelectionBackColor set here are actually
	/// painted.
	/// </summary>
	public void StyleButtonCell(DataGridViewButtonCell btn)
	{
		btn.Style.BackColor = btn_color;
		btn.Style.ForeColor = GCM.panel_text_color;
		btn.Style.SelectionBackColor = btn_sel_color;
		btn.Style.SelectionForeColor = GCM.panel_text_color;
		btn.FlatStyle = FlatStyle.Flat;
		GC.KeepAlive(this);
	}
	[HandleProcessCorruptedStateExceptions()]
	 protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing) {
			try {
				dispose_managed();
			}
			finally {
				// base.Dispose(true) runs in finally, so the base class still releases its
				// resources when dispose_managed throws.
				base.Dispose(true);
			}
		}
		else {
			base.Dispose(false);
		}
	}
}
public partial class ShowParamForm: ShowDataGridViewForm {
	 /// <summary>
	 /// Native parameter owned by this form. It is released exactly once by dispose_managed or
	 /// dispose_unmanaged, which null it after freeing.
	 /// </summary>
	 unsafe public Parameter* temp_par;
	 public List<PossParManaged> poss_pars;
	/// <summary>
	/// The delegate is kept so that the same instance can be removed from dataGridView.Click during
	/// disposal.
	/// </summary>
	private EventHandler dgvc_eh;
	/// <summary>
	/// Set by Ctrl+Z or Ctrl+Y, so that disposal asks GCM.mf to rebuild once instead of on every
	/// keystroke.
	/// </summary>
	private bool _has_undo_redo_happened;
	private unsafe void dispose_managed()
	{
		if (_has_undo_redo_happened && (GCM.mf != null)) {
			GCM.mf.rebuild_mainform_after_undo_or_redo();
		}
		EventHandler handler;
		DataGridView dataGridView1 = dataGridView;
		if (dataGridView1 != null) {
			handler = dgvc_eh;
			if (handler != null) {
				dataGridView1.Click -= handler;
				dgvc_eh = null;
			}
		}
		// The grid is cleared before temp_par is freed, so no rows remain after the parameter they
		// were built from is destroyed.
		EmptyData();
		Parameter* par = temp_par;
		if (par != null) {
			Module1.destroy_parameter(par);
			// The parameter is destroyed and then its memory is released, and the pointer is
			// nulled so a second dispose skips it.
			Module1.delete(par, 40);
			temp_par = null;
		}
	}
	/// <summary>
	/// The finalizer path runs without the managed grid, so only the native parameter is freed
	/// here.
	/// </summary>
	private unsafe void dispose_unmanaged()
	{
		Parameter* par = temp_par;
		if (par != null) {
			Module1.destroy_parameter(par);
			Module1.delete(par, 40);
			temp_par = null;
		}
	}
	private void EmptyData()
	{
		poss_pars.Clear();
		dataGridView.Columns.Clear();
		GC.KeepAlive(this);
	}
	/// <summary>
	/// Row layout is: first_cell, type, unit symbol, factor, delta, target. All cells except target
	/// take read_only; the target cell alone uses tc_read_only.
	/// </summary>
	private void add_cells(DataGridViewRow row_in, DataGridViewCell first_cell, string type_cell_val, string unit_symbol_cell_val, string factor_cell_val, string delta_cell_val, string target_cell_val, [MarshalAs(UnmanagedType.U1)] bool read_only, [MarshalAs(UnmanagedType.U1)] bool tc_read_only)
	{
		DataGridViewTextBoxCell target_cell;
		DataGridViewTextBoxCell delta_cell;
		DataGridViewTextBoxCell factor_cell;
		DataGridViewTextBoxCell unit_symbol_cell;
		DataGridViewTextBoxCell type_cell = new DataGridViewTextBoxCell();
		type_cell.Value = type_cell_val;
		row_in.Cells.Add(type_cell);
		unit_symbol_cell = new DataGridViewTextBoxCell();
		unit_symbol_cell.Value = unit_symbol_cell_val;
		row_in.Cells.Add(unit_symbol_cell);
		factor_cell = new DataGridViewTextBoxCell();
		factor_cell.Value = factor_cell_val;
		row_in.Cells.Add(factor_cell);
		delta_cell = new DataGridViewTextBoxCell();
		delta_cell.Value = delta_cell_val;
		row_in.Cells.Add(delta_cell);
		target_cell = new DataGridViewTextBoxCell();
		target_cell.Value = target_cell_val;
		row_in.Cells.Add(target_cell);
		first_cell.ReadOnly = read_only;
		type_cell.ReadOnly = read_only;
		unit_symbol_cell.ReadOnly = read_only;
		factor_cell.ReadOnly = read_only;
		delta_cell.ReadOnly = read_only;
		target_cell.ReadOnly = tc_read_only;
		GC.KeepAlive(this);
	}
	/// <summary>
	/// A row with empty fields and tt_text in the target cell. The target stays editable while the
	/// rest is read-only. add_button appends a seventh, "add type" button cell.
	/// </summary>
	private void add_tt_row(string tt_text, [MarshalAs(UnmanagedType.U1)] bool add_button)
	{
		DataGridViewButtonCell b;
		DataGridViewRow row_item = new DataGridViewRow();
		DataGridViewTextBoxCell first_cell = new DataGridViewTextBoxCell();
		row_item.Cells.Add(first_cell);
		string blank_string = "";
		add_cells(row_item, first_cell, blank_string, blank_string, blank_string, blank_string, tt_text, true, false);
		if (add_button) {
			b = new DataGridViewButtonCell();
			b.Value = "add type";
			StyleButtonCell(b);
			row_item.Cells.Add(b);
		}
		dataGridView.Rows.Add(row_item);
		GC.KeepAlive(this);
	}
	private unsafe void DeleteTypeButton_Click(int RowIndexIn)
	{
		DataGridViewCell cell = Module1.get_cell(dataGridView, RowIndexIn, 0);
		// The PossParManaged is stored in the Tag of column 0. A Tag of another type makes this
		// cast throw, and a null Tag leads to the second warning.
		PossParManaged choosen_poss_par = (PossParManaged)cell.Tag;
		if (choosen_poss_par != null) {
			if (Module1.delete_parameter_type(temp_par, choosen_poss_par.get_type_int())) {
				// On successful deletion, the whole grid is rebuilt from temp_par instead of
				// removing a single row.
				LoadData();
			}
			else {
				AppMessageBoxWarning a = new AppMessageBoxWarning("Possible Parameter could not be found.");
				a.Dispose();
			}
		}
		else {
			AppMessageBoxWarning a = new AppMessageBoxWarning("No possible parameter has been found in the row.");
			a.Dispose();
		}
		GC.KeepAlive(this);
	}
	private PossParManaged get_poss_par(int p_i)
	{
		PossParManaged result = null;
		// GetRange(p_i, 1) copies just one element, so this returns poss_pars[p_i]. It throws
		// ArgumentException when p_i is outside the list.
		List<PossParManaged>.Enumerator poss_par_enum = poss_pars.GetRange(p_i, 1).GetEnumerator();
		if (poss_par_enum.MoveNext()) {
			PossParManaged poss_par = poss_par_enum.Current;
			result = poss_par;
			GC.KeepAlive(this);
			return result;
		}
		return result;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	private unsafe bool get_unit_fd(DataGridViewRow row_in, double* factor_in, double* delta_in)
	{
		// The factor is read from row index 3. If it fails, the method returns false before delta
		// is parsed, leaving *delta_in unwritten.
		try {
			*factor_in = Convert.ToDouble(Module1.get_row_value(row_in, 3));
		}
		catch (FormatException) {
			AppMessageBoxWarning a = new AppMessageBoxWarning("Please provide a valid factor number.");
			a.Dispose();
			return false;
		}
		catch (ArgumentNullException) {
			AppMessageBoxWarning a = new AppMessageBoxWarning("Please provide a valid factor number.");
			a.Dispose();
			return false;
		}
		// A zero factor is rejected even when it parses correctly.
		if(*factor_in == 0.0) {
			AppMessageBoxWarning a = new AppMessageBoxWarning("Please provide a non-zero factor.");
			a.Dispose();
			GC.KeepAlive(this);
			return false;
		}
		try {
			*delta_in = Convert.ToDouble(Module1.get_row_value(row_in, 4));
		}
		catch (FormatException) {
			AppMessageBoxWarning a = new AppMessageBoxWarning("Please provide a valid delta number.");
			a.Dispose();
			return false;
		}
		catch (ArgumentNullException) {
			AppMessageBoxWarning a = new AppMessageBoxWarning("Please provide a valid delta number.");
			a.Dispose();
			return false;
		}
		GC.KeepAlive(this);
		return true;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	 protected override unsafe bool ProcessCmdKey(ref Message msg, Keys keyData)
	{
		// Ctrl+Z and Ctrl+Y change temp_par, reload the grid and return true, so the keystroke is
		// not processed any further.
		if (keyData == (Keys.Control | Keys.Z)) {
			Module1.undo_parameter(temp_par);
			LoadData();
			_has_undo_redo_happened = true;
			return true;
		}
		else if (keyData == (Keys.Control | Keys.Y)) {
			Module1.redo_parameter(temp_par);
			LoadData();
			_has_undo_redo_happened = true;
			return true;
		}
		return base.ProcessCmdKey(ref msg, keyData);
	}
	[HandleProcessCorruptedStateExceptions()]
	 protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing) {
			try {
				dispose_managed();
			}
			finally {
				base.Dispose(true);
			}
		}
		else {
			// The finalizer path frees the native parameter, then still lets the base class finish
			// in finally.
			try {
				dispose_unmanaged();
			}
			finally {
				base.Dispose(false);
			}
		}
	}
}
#pragma warning disable 169
#pragma warning restore 169
#pragma warning disable 282
internal partial class ShowReferencesForm: ShowDataGridViewForm {
	private EventHandler dgvc_eh;
	/// <summary>
	/// Index of the row whose click starts adding a new reference.
	/// </summary>
	private int add_ref_row_number;
	/// <summary>
	/// Incremented each time an edit is saved through update_this_form.
	/// </summary>
	private int available_undos;
	 public ShowReferencesForm() : base(GCM.showReferencesToolStripMenuItem_txt)
	{
		try {
		EventHandler eh = new EventHandler(dataGridView_Click);
		dgvc_eh = eh;
		// The delegate is stored in dgvc_eh before subscribing, so dispose_managed can unsubscribe
		// the same instance.
		dataGridView.Click += eh;
		available_undos = 0;
		LoadData();
		}
		catch {
			base.Dispose(true);
			throw;
		}
	}
	private void dispose_managed()
	{
		EmptyData();
		EventHandler handler;
		DataGridView dataGridView1 = dataGridView;
		if (dataGridView1 != null) {
			handler = dgvc_eh;
			if (handler != null) {
				dataGridView1.Click -= handler;
				dgvc_eh = null;
			}
		}
	}
	private void EmptyData()
	{
		dataGridView.Columns.Clear();
		GC.KeepAlive(this);
	}
	 unsafe private void dataGridView_Click(object sender, EventArgs e)
	{
		set_clicked_cell();
		// Header clicks (row -1) do nothing. Other clicks act only while a project is loaded.
		if (hit.RowIndex < 0) {
			GC.KeepAlive(this);
		}
		else if (Module1.current_project != null) {
			// The add row takes priority over column checks. For example, with add_ref_row_number
			// 5, clicking row 5 in column 3 adds rather than opens, while row 2 in column 3 opens.
			if (hit.RowIndex == add_ref_row_number) {
				add_new_ref();
			}
			else if (hit.ColumnIndex == 3) {
				open_ref();
			}
			else {
				edit_ref();
			}
		}
	}
	 unsafe private void edit_ref()
	{
		Reference* the_ref = get_ref();
		// The form is reloaded and recorded only when edit_reference returns true.
		if (Module1.edit_reference(click_pos, the_ref)) {
			update_this_form();
		}
	}
	private ulong get_ref_id()
	{
		if (hit == null) {
			return 0;
		}
		int row_in = hit.RowIndex;
		DataGridViewCell id_cell = Module1.get_cell(dataGridView, row_in, 0);
		// Empty or DBNull id cells yield 0, which get_ref treats as no selection. The unboxing
		// cast requires the cell to hold a boxed ulong.
		if ((id_cell != null) && (id_cell.Value != null) && !object.ReferenceEquals(id_cell.Value, DBNull.Value)) {
			ulong result = (ulong)(id_cell.Value);
			GC.KeepAlive(this);
			return result;
		}
		else {
			GC.KeepAlive(this);
			return 0;
		}
	}
	 unsafe private Reference* get_ref()
	{
		if ((hit != null) && (Module1.current_project != null)) {
			ulong sel_ref_id = get_ref_id();
			if (sel_ref_id == 0) {
				return null;
			}
			// The reference is looked up by id within the current project, viewed as a FileNode.
			Reference* result = Module1.get_reference((FileNode*)Module1.current_project, sel_ref_id);
			GC.KeepAlive(this);
			return result;
		}
		return null;
	}
	 unsafe private void update_this_form()
	{
		// The grid is reloaded before the memento is saved, and the main form is then marked
		// unsaved.
		available_undos = available_undos + 1;
		LoadData();
		if (Module1.current_project != null) {
			Module1.save_memento((MementoMixin*)Module1.current_project, (Node*)Module1.current_project);
		}
		if (GCM.mf != null) {
			GCM.mf.set_saved(false);
		}
		GC.KeepAlive(this);
	}
	[HandleProcessCorruptedStateExceptions()]
	 protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing) {
			try {
				dispose_managed();
			}
			finally {
				base.Dispose(true);
			}
		}
		else {
			base.Dispose(false);
		}
	}
}
#pragma warning restore 282
/// <summary>
/// Opaque native object whose Size fixes the layout at 128 bytes. Only the first 8 bytes are named;
/// the rest is reserved space.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 128)]
[NativeCppClass]
[UnsafeValueType]
public struct Reference
{
	private long native_data;
}
namespace export_sysml
{
	/// <summary>
	/// Opaque native block sized at 288 bytes, with only its first 8 bytes named.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 288)]
	[NativeCppClass]
	[UnsafeValueType]
	internal struct ExportSYSML
	{
		private long native_data;
	}
}
#pragma warning restore 169
