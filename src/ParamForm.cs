/*
 * Shows and edits the possible types of one native Parameter, held in temp_par, in a themed
 * DataGridView that fills the form. InitializeComponents sizes the form, derives the shade colors
 * and builds the grid, and ApplyGridTheme and StyleButtonCell read those colors, so the colors
 * must be set first. Rows are built cell by cell with add_cells and add_tt_row, and
 * DeleteTypeButton_Click expects the Tag of a row's first cell to hold its PossParManaged. Ctrl+Z
 * and Ctrl+Y undo or redo on temp_par and set a flag that makes disposal rebuild the main form.
 * Disposal frees temp_par and clears the pointer.
 */
using System;

public partial class ParamForm : AppFormResizable
{
    /// <summary>
    /// Native parameter owned by this form: both disposal paths destroy and delete it, then reset
    /// it to null so a second call does nothing.
    /// </summary>
    public unsafe Parameter* temp_par;

    /// <summary>
    /// Cleared by EmptyData together with the grid columns; get_poss_par reads one entry by index.
    /// </summary>
    public System.Collections.Generic.List<PossParManaged> poss_pars;

    public System.Windows.Forms.DataGridView dataGridView;

    /// <summary>
    /// Holds the exact delegate subscribed to the grid's Click, so dispose_managed can unsubscribe
    /// the same instance.
    /// </summary>
    private EventHandler? dgvc_eh;

    /// <summary>
    /// Shades derived from GCM.panel_color in InitializeComponents; header_row_color is also the
    /// background of the selected cell.
    /// </summary>
    private System.Drawing.Color header_row_color;

    private System.Drawing.Color btn_color;

    private System.Drawing.Color btn_sel_color;

    /// <summary>
    /// Set by any undo or redo in ProcessCmdKey; when true, disposing with disposing set to true
    /// asks the main form to rebuild.
    /// </summary>
    private bool _has_undo_redo_happened;

    /// <summary>
    /// Runs only when disposing is true: rebuilds the main form if an undo or redo changed the
    /// parameter, detaches the click handler, clears the list and grid columns, then frees
    /// temp_par.
    /// </summary>
    private unsafe void dispose_managed()
    {
        if (this._has_undo_redo_happened && GCM.mf != null)
        {
            GCM.mf.rebuild_mainform_after_undo_or_redo();
        }

        System.Windows.Forms.DataGridView? dgv = this.dataGridView;
        if (dgv != null)
        {
            EventHandler? handler = this.dgvc_eh;
            if (handler != null)
            {
                dgv.Click -= handler;
                this.dgvc_eh = null;
            }
        }

        // EmptyData dereferences both poss_pars and dataGridView, so both must exist at this
        // point.
        this.EmptyData();
        Parameter* par = this.temp_par;
        if (par != null)
        {
            Module1.destroy_parameter(par);
            Module1.delete(par, 40ul);
            // Resetting the pointer after the free keeps a repeated Dispose from freeing the
            // parameter twice.
            this.temp_par = default;
        }
    }

    /// <summary>
    /// Finalizer path: touches no managed objects and only frees temp_par, with the same null check
    /// and reset as dispose_managed.
    /// </summary>
    private unsafe void dispose_unmanaged()
    {
        Parameter* par = this.temp_par;
        if (par != null)
        {
            Module1.destroy_parameter(par);
            Module1.delete(par, 40ul);
            this.temp_par = default;
        }
    }

    void InitializeComponents()
    {
        // X of the returned point becomes the form width and Y its height.
        System.Drawing.Point point = Module1.screen_fraction_to_pixels(0.8, 0.8);
        int vSize = point.Y;
        int hSize = point.X;
        System.Drawing.Size size = new System.Drawing.Size(hSize, vSize);
        this.Size = size;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        Module1.is_color_dark(GCM.panel_color);
        // Three shades with increasing amounts (20, 30, 40) added to the panel color; they must
        // exist before ApplyGridTheme, which reads header_row_color.
        this.header_row_color = Module1.color_plus_kwhite(GCM.panel_color, 20);
        this.btn_color = Module1.color_plus_kwhite(GCM.panel_color, 30);
        this.btn_sel_color = Module1.color_plus_kwhite(GCM.panel_color, 40);
        this.dataGridView = new System.Windows.Forms.DataGridView();
        this.ApplyGridTheme();
        this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
        this.dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
        this.dataGridView.RowHeadersVisible = false;
        this.dataGridView.AllowUserToAddRows = false;
        this.dataGridView.AllowUserToResizeRows = false;
        this.dgvc_eh = new EventHandler(this.dataGridView_Click);
        this.dataGridView.Click += this.dgvc_eh;
        this.Controls.Add(this.dataGridView);
        // Child index 0 puts the grid at the front of the z-order; with Dock Fill it is laid out
        // last and takes only the space the other docked controls leave.
        this.Controls.SetChildIndex(this.dataGridView, 0);
        // KeepAlive holds this form reachable until here, so finalization cannot free temp_par
        // while a method is still running; the same call ends the other methods.
        GC.KeepAlive(this);
    }

    private void ApplyGridTheme()
    {
        this.dataGridView.BackgroundColor = GCM.panel_color;
        this.dataGridView.GridColor = GCM.box_border_color;
        this.dataGridView.Font = GCM.app_font;
        this.dataGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
        this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        // With visual styles on, the header cell colors set below would not be drawn.
        this.dataGridView.EnableHeadersVisualStyles = false;
        // Selected cells keep the text color and only switch their background to header_row_color,
        // which must already be computed.
        this.dataGridView.DefaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle
        {
            BackColor = GCM.panel_color,
            ForeColor = GCM.panel_text_color,
            SelectionBackColor = this.header_row_color,
            SelectionForeColor = GCM.panel_text_color,
        };

        // The header font is the grid font in bold, so it follows GCM.app_font.
        this.dataGridView.ColumnHeadersDefaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle
        {
            BackColor = GCM.panel_color,
            ForeColor = GCM.panel_text_color,
            Font = new(this.dataGridView.Font, System.Drawing.FontStyle.Bold),
            Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft,
        };
        this.dataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;

        // Row headers are not visual
        this.dataGridView.RowHeadersDefaultCellStyle =
            this.dataGridView.ColumnHeadersDefaultCellStyle;
        this.dataGridView.RowHeadersBorderStyle =
            System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;

        this.dataGridView.CellBorderStyle =
            System.Windows.Forms.DataGridViewCellBorderStyle.Single;

        this.dataGridView.AdvancedCellBorderStyle.All =
            System.Windows.Forms.DataGridViewAdvancedCellBorderStyle.Single;

        // Only one cell can be selected at a time.
        this.dataGridView.SelectionMode =
            System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
        this.dataGridView.MultiSelect = false;
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Flat style lets the button cell draw with the BackColor set here instead of the system
    /// button look.
    /// </summary>
    private void StyleButtonCell(System.Windows.Forms.DataGridViewButtonCell btn)
    {
        btn.Style.BackColor = this.btn_color;
        btn.Style.ForeColor = GCM.panel_text_color;
        btn.Style.SelectionBackColor = this.btn_sel_color;
        btn.Style.SelectionForeColor = GCM.panel_text_color;
        btn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        GC.KeepAlive(this);
    }

    private void EmptyData()
    {
        this.poss_pars.Clear();
        this.dataGridView.Columns.Clear();
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Appends five text cells after first_cell, in the order type, unit symbol, factor, delta,
    /// target. With first_cell at index 0, factor lands at 3 and delta at 4, the indices
    /// get_unit_fd reads. read_only covers first_cell and the next four cells, and the target cell
    /// takes tc_read_only alone.
    /// </summary>
    private void add_cells(System.Windows.Forms.DataGridViewRow row_in,
        System.Windows.Forms.DataGridViewCell first_cell,
        string type_cell_val,
        string unit_symbol_cell_val,
        string factor_cell_val,
        string delta_cell_val,
        string target_cell_val,
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool read_only,
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool tc_read_only)
    {
        System.Windows.Forms.DataGridViewTextBoxCell type_cell =
            new System.Windows.Forms.DataGridViewTextBoxCell();
        type_cell.Value = type_cell_val;
        row_in.Cells.Add(type_cell);
        System.Windows.Forms.DataGridViewTextBoxCell unit_symbol_cell =
            new System.Windows.Forms.DataGridViewTextBoxCell();
        unit_symbol_cell.Value = unit_symbol_cell_val;
        row_in.Cells.Add(unit_symbol_cell);
        System.Windows.Forms.DataGridViewTextBoxCell factor_cell =
            new System.Windows.Forms.DataGridViewTextBoxCell();
        factor_cell.Value = factor_cell_val;
        row_in.Cells.Add(factor_cell);
        System.Windows.Forms.DataGridViewTextBoxCell delta_cell =
            new System.Windows.Forms.DataGridViewTextBoxCell();
        delta_cell.Value = delta_cell_val;
        row_in.Cells.Add(delta_cell);
        System.Windows.Forms.DataGridViewTextBoxCell target_cell =
            new System.Windows.Forms.DataGridViewTextBoxCell();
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
    /// Builds a row whose only text is tt_text in the target column: the name, type, unit, factor
    /// and delta cells are empty and read-only, and the target stays editable. With add_button, an
    /// add type button is appended after the target as the seventh cell. All cells are added before
    /// the row enters the grid.
    /// </summary>
    private void add_tt_row(string tt_text,
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool add_button)
    {
        System.Windows.Forms.DataGridViewRow row =
            new System.Windows.Forms.DataGridViewRow();
        System.Windows.Forms.DataGridViewTextBoxCell name_cell =
            new System.Windows.Forms.DataGridViewTextBoxCell();
        row.Cells.Add(name_cell);
        string empty_txt = "";
        this.add_cells(row, name_cell, empty_txt, empty_txt, 
                       empty_txt, empty_txt, tt_text, true, false);

        if (add_button)
        {
            System.Windows.Forms.DataGridViewButtonCell button_cell =
                new System.Windows.Forms.DataGridViewButtonCell();
            button_cell.Value = "add type";
            this.StyleButtonCell(button_cell);
            row.Cells.Add(button_cell);
        }

        this.dataGridView.Rows.Add(row);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Reads the PossParManaged stored in the Tag of column 0 of the given row. A missing tag, or a
    /// failed delete by type number, shows a warning. A successful delete reloads the grid through
    /// LoadData.
    /// </summary>
    private unsafe void DeleteTypeButton_Click(int RowIndexIn)
    {
        PossParManaged ppm = (PossParManaged)Module1.get_cell(this.dataGridView, RowIndexIn, 0).Tag;
        if (ppm != null)
        {
            if (!Module1.delete_parameter_type(this.temp_par, ppm.get_type_int()))
                using (new AppMessageBoxWarning("Possible Parameter could not be found.")) { }
            else
                this.LoadData();
        }
        else
        {
            using (new AppMessageBoxWarning("No possible parameter has been found in the row.")) { }
        }

        GC.KeepAlive(this);
    }

    /// <summary>
    /// GetRange needs p_i between 0 and Count - 1, or it throws; for a valid index the one-element
    /// range yields that entry.
    /// </summary>
    private PossParManaged? get_poss_par(int p_i)
    {
        var enumerator = this.poss_pars.GetRange(p_i, 1).GetEnumerator();
        if (enumerator.MoveNext())
        {
            PossParManaged ppm = enumerator.Current;
            GC.KeepAlive(this);
            return ppm;
        }
        return default;
    }

    /// <summary>
    /// Parses the factor from cell 3 and the delta from cell 4 of the row and writes them through
    /// the pointers. It stops at the first problem with a warning and returns false: bad factor
    /// text, a factor of zero, or bad delta text. A delta of zero is accepted. Example: a factor of
    /// 0 parses, is stored as 0, then fails the zero check, so false is returned and delta_in is
    /// left untouched.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    private unsafe bool get_unit_fd(System.Windows.Forms.DataGridViewRow row_in,
                                    double* factor_in, double* delta_in)
    {
        try
        {
            double factor_candidate = System.Convert.ToDouble(Module1.get_row_value(row_in, 3));
            * factor_in = factor_candidate;
        }
        catch (System.FormatException fe)
        {
            {
                using var appMessageBoxWarning = new AppMessageBoxWarning
                    ("Please provide a valid factor number.");
            }
            return false;
        }
        catch (System.ArgumentNullException ane)
        {
            {
                using var appMessageBoxWarning = new AppMessageBoxWarning
                    ("Please provide a valid factor number.");
            }
            return false;
        }

        // The factor is written before this check, so when this returns false the caller's factor
        // already holds 0.
        if (*factor_in == (double)0)
        {
            {
                using var appMessageBoxWarning = new AppMessageBoxWarning
                    ("Please provide a non-zero factor.");
            }
            GC.KeepAlive(this);
            return false;
        }

        try
        {
            double delta_candidate = System.Convert.ToDouble(Module1.get_row_value(row_in, 4));
            * delta_in = delta_candidate;
        }
        catch (System.FormatException fe)
        {
            {
                using var appMessageBoxWarning = new AppMessageBoxWarning
                    ("Please provide a valid delta number.");
            }
            return false;
        }
        catch (System.ArgumentNullException ane)
        {
            {
                using var appMessageBoxWarning = new AppMessageBoxWarning
                    ("Please provide a valid delta number.");
            }
            return false;
        }

        GC.KeepAlive(this);
        return true;
    }

    /// <summary>
    /// Ctrl+Z and Ctrl+Y are matched exactly, so a combination with extra modifiers such as Shift
    /// falls through to the base handler. Each undo or redo reloads the grid from temp_par and sets
    /// the flag read on disposal. Returning true marks the key as handled and stops further
    /// processing of it.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    protected override unsafe bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
    {
        if (keyData == (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z))
        {
            Module1.undo_parameter(this.temp_par);
            this.LoadData();
            this._has_undo_redo_happened = true;
            return true;
        }

        if (keyData == (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y))
        {
            Module1.redo_parameter(this.temp_par);
            this.LoadData();
            this._has_undo_redo_happened = true;
            return true;
        }

        return base.ProcessCmdKey(ref msg, keyData);
    }

    /// <summary>
    /// With disposing true the managed cleanup runs, and the finally still calls base.Dispose if
    /// that cleanup throws; with false only the native parameter is freed.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            try
            {
                this.dispose_managed();
            }
            finally
            {
                base.Dispose(true);
            }
        }
        else
        {
            try
            {
                this.dispose_unmanaged();
            }
            finally
            {
                base.Dispose(false);
            }
        }
    }
}
