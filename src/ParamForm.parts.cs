/*
 * Keeps a project's parameter types behind a native Parameter pointer and uses it to drive the
 * editable parameter grid, the read-only parameter grid and the references grid. Module1 allocates
 * a native block standing for a ParamTableState and maps the pointer back with get_managed. Each
 * edit of the table goes through change_parameter_table, which snapshots the types onto the undo
 * stack, runs the change, saves a project memento and marks the main form unsaved. After a change
 * ParamForm rebuilds its whole grid with LoadData rather than updating rows in place. References
 * get one native block each, made on first lookup and freed when a new reference is abandoned.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

// the state behind a native Parameter block: the project's parameter types and
// the parameter table's own undo / redo stacks (snapshots of the types)
internal class ParamTableState
{
	/// <summary>
	/// May be null; then types yields a fresh empty list on each read.
	/// </summary>
	public ModelProject prj;
	/// <summary>
	/// Each entry is a full copy of the types taken before one change, and the newest is last. Both
	/// stacks hold snapshot lists, never the live list.
	/// </summary>
	public List<List<PossParData>> undo = new List<List<PossParData>>();
	public List<List<PossParData>> redo = new List<List<PossParData>>();

	public ParamTableState(ModelProject prj_in)
	{
		prj = prj_in;
	}

	public List<PossParData> types
	{
		get { return prj == null ? new List<PossParData>() : prj.param_types; }
	}

	/// <summary>
	/// Copies every field of every type into new PossParData objects, so later edits to the live
	/// entries, such as a changed target, do not reach a snapshot already on a stack.
	/// </summary>
	public List<PossParData> snapshot()
	{
		List<PossParData> s = new List<PossParData>();
		foreach (PossParData p in types)
		{
			s.Add(new PossParData { type = p.type, unit_symbol = p.unit_symbol, factor = p.factor, delta = p.delta, target = p.target });
		}
		return s;
	}

	// call before each change
	public void push_undo()
	{
		// The pre-change state is pushed and redo is cleared, so a fresh change discards redo
		// history: after an undo followed by an edit, redo has nothing left.
		undo.Add(snapshot());
		redo.Clear();
	}

	/// <summary>
	/// Replaces the contents in place rather than swapping the list, so prj.param_types stays the
	/// same instance for any code holding it; the snapshot's own objects become the live entries.
	/// </summary>
	public void restore(List<PossParData> s)
	{
		types.Clear();
		types.AddRange(s);
	}
}

public partial class ParamForm
{
	private FormClosingEventHandler fc_eh;

	/// <summary>
	/// If any setup step throws, the half-built form is disposed and the exception rethrown, so the
	/// caller gets the exception rather than a form.
	/// </summary>
	public unsafe ParamForm(Node* nd) : base("Parameters")
	{
		try
		{
			this.poss_pars = new List<PossParManaged>();
			this.InitializeComponents();
			this.dataGridView.DefaultCellStyle.Font = this.dataGridView.Font;
			this.fc_eh = new FormClosingEventHandler(this.ParamForm_FormClosing);
			this.FormClosing += this.fc_eh;
			// The table covers the project of nd; LoadData must run after this because it reads
			// the types through temp_par.
			this.temp_par = Module1.new_parameter_table(nd);
			this.LoadData();
		}
		catch
		{
			base.Dispose(true);
			throw;
		}
	}

	/// <summary>
	/// Rebuilds the grid from scratch: seven columns (row number, type, unit symbol, factor, delta,
	/// target, button), one row per type, then the add row last. The click handler depends on these
	/// positions, 5 for target and 6 for the buttons.
	/// </summary>
	private unsafe void LoadData()
	{
		// Ends any edit and clears the current cell before EmptyData, the same step the closing
		// handler takes before the grid loses its columns.
		this.dataGridView.EndEdit();
		this.dataGridView.CurrentCell = null;
		this.EmptyData();
		DataGridView dgv = this.dataGridView;
		string[] headers = { "", "type", "unit symbol", "factor", "delta", "target", "" };
		foreach (string h in headers)
		{
			DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
			col.HeaderText = h;
			col.SortMode = DataGridViewColumnSortMode.NotSortable;
			dgv.Columns.Add(col);
		}

		List<PossParData> types = Module1.parameter_types(this.temp_par);
		for (int i = 0; i < types.Count; i++)
		{
			PossParData p = types[i];
			// The tag on the number cell links the row back to its type and index; edit_target
			// reads it from column 0.
			PossParManaged ppm = new PossParManaged(p, i);
			this.poss_pars.Add(ppm);
			DataGridViewRow row = new DataGridViewRow();
			DataGridViewTextBoxCell first_cell = new DataGridViewTextBoxCell();
			// Rows are numbered from 1 while the tag keeps the 0-based index; three types show as
			// 1, 2, 3.
			first_cell.Value = (i + 1).ToString();
			first_cell.Tag = ppm;
			row.Cells.Add(first_cell);
			this.add_cells(row, first_cell, p.type, p.unit_symbol, p.factor.ToString(), p.delta.ToString(), p.target, true, true);
			DataGridViewButtonCell del = new DataGridViewButtonCell();
			del.Value = "delete type";
			this.StyleButtonCell(del);
			row.Cells.Add(del);
			dgv.Rows.Add(row);
		}

		// the row where a new type is typed in
		DataGridViewRow add_row = new DataGridViewRow();
		// A new type starts with factor 1 and delta 0; the first cell reads "new" and is made
		// read-only.
		DataGridViewTextBoxCell new_cell = new DataGridViewTextBoxCell();
		new_cell.Value = "new";
		add_row.Cells.Add(new_cell);
		this.add_cells(add_row, new_cell, "", "", "1", "0", "", false, false);
		new_cell.ReadOnly = true;
		DataGridViewButtonCell add = new DataGridViewButtonCell();
		add.Value = "add type";
		this.StyleButtonCell(add);
		add_row.Cells.Add(add);
		dgv.Rows.Add(add_row);
		GC.KeepAlive(this);
	}

	// Mono's grid fails when its columns are cleared while a button cell is current
	private void ParamForm_FormClosing(object sender, FormClosingEventArgs e)
	{
		this.dataGridView.EndEdit();
		this.dataGridView.CurrentCell = null;
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Hit-tests the cursor position at click time to find the cell. Only three cases act: column 6
	/// of the last row adds a type, column 6 of any other row deletes that row's type, and column 5
	/// of a type row opens the target editor; every other click does nothing.
	/// </summary>
	private unsafe void dataGridView_Click(object sender, EventArgs e)
	{
		DataGridView dgv = this.dataGridView;
		Point p = dgv.PointToClient(Cursor.Position);
		DataGridView.HitTestInfo hit = dgv.HitTest(p.X, p.Y);
		if (hit.RowIndex < 0 || hit.ColumnIndex < 0)
		{
			GC.KeepAlive(this);
			return;
		}
		// The add row is the last row LoadData adds, so its index is Count - 1; with two types it
		// is row 2.
		int add_row_index = dgv.Rows.Count - 1;
		if (hit.RowIndex == add_row_index)
		{
			if (hit.ColumnIndex == 6)
			{
				// Commits the cell being edited so the typed values are in the row before add_type
				// reads them.
				dgv.EndEdit();
				this.add_type(Module1.get_row(dgv, hit.RowIndex));
			}
		}
		else if (hit.ColumnIndex == 6)
		{
			this.DeleteTypeButton_Click(hit.RowIndex);
		}
		else if (hit.ColumnIndex == 5)
		{
			this.edit_target(hit.RowIndex, dgv.PointToScreen(p));
		}
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Reads type and unit trimmed, factor and delta through get_unit_fd, and target as typed.
	/// Checks run in order: empty type, a case-insensitive duplicate ("Length" is refused when
	/// "length" exists), then factor and delta; any failure returns with the table unchanged.
	/// </summary>
	private unsafe void add_type(DataGridViewRow row)
	{
		string type = Module1.get_row_value(row, 1).Trim();
		string unit = Module1.get_row_value(row, 2).Trim();
		double factor = 0;
		double delta = 0;
		if (type.Length == 0)
		{
			using (var mb = new AppMessageBoxWarning("Please provide a parameter type."))
			{
			}
			return;
		}
		List<PossParData> types = Module1.parameter_types(this.temp_par);
		if (types.Exists(t => string.Equals(t.type, type, StringComparison.OrdinalIgnoreCase)))
		{
			using (var mb = new AppMessageBoxWarning("The parameter type \"" + type + "\" exists already."))
			{
			}
			return;
		}
		// get_unit_fd writes the parsed values through the two pointers into the locals; false
		// stops the add.
		if (!this.get_unit_fd(row, &factor, &delta))
		{
			return;
		}
		PossParData added = new PossParData { type = type, unit_symbol = unit, factor = factor, delta = delta, target = Module1.get_row_value(row, 5) };
		// Going through change_parameter_table puts the pre-add state on the undo stack: with
		// types [A, B] the stack gains a copy of [A, B] and the list becomes [A, B, C], which
		// LoadData then shows with C as row 3.
		Module1.change_parameter_table(this.temp_par, () => types.Add(added));
		this.LoadData();
		GC.KeepAlive(this);
	}

	private unsafe void edit_target(int row_index, Point location)
	{
		// A row whose first cell has no tag gives null and nothing happens.
		PossParManaged ppm = (PossParManaged)Module1.get_cell(this.dataGridView, row_index, 0).Tag;
		if (ppm == null)
		{
			return;
		}
		int fh = GCM.app_font.Height;
		using (var dlg = new InputTextBoxDialog("Target", "Target of the parameter type \"" + ppm.data.type + "\":", ppm.data.target, location, false, fh * 24, fh * 10))
		{
			// Only a confirmed and different target counts as a change, so cancelling or
			// confirming the same text leaves the undo stack untouched.
			if (dlg.ShowDialog() == DialogResult.OK && dlg.ResultText != ppm.data.target)
			{
				string t = dlg.ResultText;
				// Set inside change_parameter_table so the undo snapshot still holds the old
				// target.
				Module1.change_parameter_table(this.temp_par, () => ppm.data.target = t);
				this.LoadData();
			}
		}
		GC.KeepAlive(this);
	}
}

public partial class ShowParamForm
{
	/// <summary>
	/// Same table set-up as ParamForm, but over the current project and with no closing handler.
	/// </summary>
	public unsafe ShowParamForm() : base("Parameters")
	{
		try
		{
			this.poss_pars = new List<PossParManaged>();
			this.dataGridView.DefaultCellStyle.Font = this.dataGridView.Font;
			this.temp_par = Module1.new_parameter_table((Node*)Module1.current_project);
			this.LoadData();
		}
		catch
		{
			base.Dispose(true);
			throw;
		}
	}

	/// <summary>
	/// Six columns and the same type rows as ParamForm.LoadData, without delete buttons and without
	/// the add row.
	/// </summary>
	private unsafe void LoadData()
	{
		this.dataGridView.EndEdit();
		this.dataGridView.CurrentCell = null;
		this.EmptyData();
		foreach (string h in new[] { "", "type", "unit symbol", "factor", "delta", "target" })
		{
			this.dataGridView.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = h });
		}
		List<PossParData> types = Module1.parameter_types(this.temp_par);
		for (int i = 0; i < types.Count; i++)
		{
			PossParData p = types[i];
			PossParManaged ppm = new PossParManaged(p, i);
			this.poss_pars.Add(ppm);
			DataGridViewRow row = new DataGridViewRow();
			DataGridViewTextBoxCell first_cell = new DataGridViewTextBoxCell { Value = (i + 1).ToString(), Tag = ppm };
			row.Cells.Add(first_cell);
			this.add_cells(row, first_cell, p.type, p.unit_symbol, p.factor.ToString(), p.delta.ToString(), p.target, true, true);
			this.dataGridView.Rows.Add(row);
		}
		GC.KeepAlive(this);
	}
}

internal partial class ShowReferencesForm
{
	/// <summary>
	/// Columns are id, text, link and an "open" button per reference; the last row puts its "add
	/// reference" button in column 1. With no current project only that row appears.
	/// </summary>
	private unsafe void LoadData()
	{
		this.dataGridView.EndEdit();
		this.dataGridView.CurrentCell = null;
		this.EmptyData();
		this.dataGridView.DefaultCellStyle.Font = this.dataGridView.Font;
		foreach (string h in new[] { "id", "text", "link", "" })
		{
			this.dataGridView.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = h, ReadOnly = true });
		}
		ModelProject prj = Module1.get_project(Module1.current_project);
		if (prj != null)
		{
			foreach (ReferenceData rd in prj.references)
			{
				DataGridViewRow row = new DataGridViewRow();
				row.Cells.Add(new DataGridViewTextBoxCell { Value = rd.id });
				row.Cells.Add(new DataGridViewTextBoxCell { Value = rd.text });
				row.Cells.Add(new DataGridViewTextBoxCell { Value = rd.link });
				DataGridViewButtonCell b = new DataGridViewButtonCell { Value = "open" };
				this.StyleButtonCell(b);
				row.Cells.Add(b);
				this.dataGridView.Rows.Add(row);
			}
		}
		DataGridViewRow add_row = new DataGridViewRow();
		add_row.Cells.Add(new DataGridViewTextBoxCell());
		DataGridViewButtonCell add = new DataGridViewButtonCell { Value = "add reference" };
		this.StyleButtonCell(add);
		add_row.Cells.Add(add);
		add_row.Cells.Add(new DataGridViewTextBoxCell());
		add_row.Cells.Add(new DataGridViewTextBoxCell());
		// Rows.Add returns the index of the added row, kept to recognise the add row.
		this.add_ref_row_number = this.dataGridView.Rows.Add(add_row);
		GC.KeepAlive(this);
	}

	private unsafe void add_new_ref()
	{
		ModelProject prj = Module1.get_project(Module1.current_project);
		if (prj == null)
		{
			return;
		}
		// The new id is one above the highest id in use and at least 1: ids 3 and 7 give 8, an
		// empty list gives 1.
		ulong id = 1;
		foreach (ReferenceData r in prj.references)
		{
			id = Math.Max(id, r.id + 1);
		}
		ReferenceData rd = new ReferenceData { id = id };
		// Added to the project before editing because get_reference finds a reference by id in
		// prj.references.
		prj.references.Add(rd);
		if (Module1.edit_reference(this.click_pos, Module1.get_reference((FileNode*)Module1.current_project, id)))
		{
			this.update_this_form();
		}
		else
		{
			// On cancel or no change the reference is taken out again and the native block
			// get_reference made for it is freed.
			prj.references.Remove(rd);
			Module1.release_reference(rd);
		}
		GC.KeepAlive(this);
	}

	private unsafe void open_ref()
	{
		// Anything that is not a ReferenceData ends here without action.
		ReferenceData rd = Module1.get_managed(this.get_ref()) as ReferenceData;
		if (rd == null)
		{
			return;
		}
		try
		{
			// The link goes to Process.Start as stored; any exception it throws is shown in an
			// error box instead of propagating.
			Process.Start(rd.link);
		}
		catch (Exception ex)
		{
			using (var mb = new AppMessageBoxError("Unable to open the reference: " + ex.Message))
			{
			}
		}
		GC.KeepAlive(this);
	}
}

internal unsafe partial class Module1
{
	// a native Parameter block (40 bytes, freed by delete) over the project of `nd`
	internal static Parameter* new_parameter_table(Node* nd)
	{
		// The block stands for the ParamTableState; get_managed maps the pointer back to it.
		return (Parameter*)alloc_native(new ParamTableState(get_project(nd)), 40);
	}

	internal static List<PossParData> parameter_types(Parameter* p)
	{
		// When p is not a parameter table the result is a new empty list, and changes made to it
		// reach nothing.
		ParamTableState s = get_managed(p) as ParamTableState;
		return s == null ? new List<PossParData>() : s.types;
	}

	// one change of the parameter table: undo snapshot, change, project memento
	internal static void change_parameter_table(Parameter* p, Action change)
	{
		// A pointer that is not a parameter table makes this a no-op: change is not run and
		// nothing is pushed.
		ParamTableState s = get_managed(p) as ParamTableState;
		if (s == null)
		{
			return;
		}
		// The snapshot must be taken before change runs, or undo would restore the changed state.
		s.push_undo();
		change();
		parameter_table_changed(s);
	}

	private static void parameter_table_changed(ParamTableState s)
	{
		// Without a project no memento is saved, but the main form is still marked unsaved when it
		// exists.
		if (s.prj != null)
		{
			save_memento((MementoMixin*)s.prj.ptr, (Node*)s.prj.ptr);
		}
		if (GCM.mf != null)
		{
			GCM.mf.set_saved(false);
		}
	}

	// deletes the parameter type at index `type_int`; false when there is none
	internal static bool delete_parameter_type(Parameter* p, int type_int)
	{
		List<PossParData> types = parameter_types(p);
		// Valid indexes are 0 to Count - 1; with 3 types, 3 and -1 return false and push no undo
		// entry.
		if (type_int < 0 || type_int >= types.Count)
		{
			return false;
		}
		// types is the project's own list, so RemoveAt changes the project.
		change_parameter_table(p, () => types.RemoveAt(type_int));
		return true;
	}

	// undo inside the parameter table
	internal static void undo_parameter(Parameter* p)
	{
		// The live state moves to redo and the newest undo snapshot is restored: with undo [S0,
		// S1] and live L, redo gains a copy of L, the types become S1 and undo is left as [S0].
		ParamTableState s = get_managed(p) as ParamTableState;
		if (s == null || s.undo.Count == 0)
		{
			return;
		}
		s.redo.Add(s.snapshot());
		s.restore(s.undo[s.undo.Count - 1]);
		s.undo.RemoveAt(s.undo.Count - 1);
		parameter_table_changed(s);
	}

	// redo inside the parameter table
	internal static void redo_parameter(Parameter* p)
	{
		ParamTableState s = get_managed(p) as ParamTableState;
		if (s == null || s.redo.Count == 0)
		{
			return;
		}
		// The mirror of undo, so undo and redo can alternate without losing a state; push_undo is
		// not used, so redo is not cleared here.
		s.undo.Add(s.snapshot());
		s.restore(s.redo[s.redo.Count - 1]);
		s.redo.RemoveAt(s.redo.Count - 1);
		parameter_table_changed(s);
	}

	// native Reference blocks (128 bytes) of the references, made once each
	private static Dictionary<ReferenceData, IntPtr> reference_blocks = new Dictionary<ReferenceData, IntPtr>();

	/// <summary>
	/// Returns null when the project is missing or no reference has this id; otherwise the same
	/// block for the same ReferenceData on every call, made on the first.
	/// </summary>
	internal static Reference* get_reference(FileNode* fn, ulong id)
	{
		ModelProject prj = get_project(fn);
		ReferenceData rd = prj == null ? null : prj.references.Find(r => r.id == id);
		if (rd == null)
		{
			return null;
		}
		IntPtr block;
		if (!reference_blocks.TryGetValue(rd, out block))
		{
			block = alloc_native(rd, 128);
			reference_blocks[rd] = block;
		}
		return (Reference*)block;
	}

	// frees the native block of a reference that is no longer in its project
	internal static void release_reference(ReferenceData rd)
	{
		IntPtr block;
		// A reference without a block is ignored, so a second call does nothing.
		if (reference_blocks.TryGetValue(rd, out block))
		{
			// Removed from the map before delete, so a later get_reference makes a new block
			// instead of returning the freed one.
			reference_blocks.Remove(rd);
			delete((void*)block, 128);
		}
	}

	// asks for the reference's text and link; true when one of them changed
	internal static bool edit_reference(Point location, Reference* r)
	{
		// Two dialogs in turn, text then link; cancelling either returns false with rd unchanged,
		// even when the text was already confirmed.
		ReferenceData rd = get_managed(r) as ReferenceData;
		if (rd == null)
		{
			return false;
		}
		int fh = GCM.app_font.Height;
		string text;
		string link;
		using (var dlg = new InputTextBoxDialog("Reference", "Text of the reference:", rd.text, location, false, fh * 24, fh * 10))
		{
			if (dlg.ShowDialog() != DialogResult.OK)
			{
				return false;
			}
			text = dlg.ResultText;
		}
		using (var dlg = new InputTextBoxDialog("Reference", "Link of the reference (web address or file):", rd.link, location, false, fh * 24, fh * 8))
		{
			if (dlg.ShowDialog() != DialogResult.OK)
			{
				return false;
			}
			// Only the link is trimmed; the text is kept as typed.
			link = dlg.ResultText.Trim();
		}
		// Both values unchanged counts as no edit, which add_new_ref treats like a cancel.
		if (text == rd.text && link == rd.link)
		{
			return false;
		}
		rd.text = text;
		rd.link = link;
		return true;
	}
}
