/*
 * Shows a resizable dialog listing the evidence under a mandate and comparing each one's readiness
 * level with the mandate's. The constructor does all the work: it reads the mandate's level,
 * counts the evidence below it for the heading, fills a read-only grid with one row per evidence,
 * colours the verdict dark red for each one below the level, then sizes grid and form around the
 * rows. A null mandate gives level 0, no rows and the heading "No mandate.".
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

// the evidence under a mandate's requirements, each readiness level against the mandate's
public unsafe class ShowEvidenceReview : AppFormResizable
{
	public DataGridView grid;
	private AppButton closeButton;

	public ShowEvidenceReview(Point location, Mandate* m) : base("Review Evidence")
	{
		try
		{
			int fh = GCM.app_font.Height;
			Font = GCM.app_font;
			ModelNode man = Module1.get_node(m);
			int man_level = man == null ? 0 : man.readiness_level;
			List<ModelNode> evidence = man == null ? new List<ModelNode>() : Module1.evidence_of_mandate(man);
			// Evidence at or above the mandate's level meets it: level 5 with evidence at 3, 5 and
			// 7 gives 3 evidence, 2 meet it, 1 below it.
			int n_below = evidence.FindAll(ev => ev.readiness_level < man_level).Count;

			string head = man == null ? "No mandate." :
				"Mandate " + man.uid + ": readiness level " + man_level + ". " + evidence.Count + " evidence, " +
				(evidence.Count - n_below) + " meet it, " + n_below + " below it.";
			AppLabel label = new AppLabel(this, head, fh, TitleBarHeight + fh / 2, GCM.panel_text_color);
			label.AutoSize = true;

			grid = new DataGridView();
			grid.Font = GCM.app_font;
			grid.ReadOnly = true;
			grid.AllowUserToAddRows = false;
			grid.AllowUserToDeleteRows = false;
			grid.RowHeadersVisible = false;
			grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			grid.BackgroundColor = GCM.panel_color;
			grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			grid.Columns.Add("uid", "UID");
			grid.Columns.Add("evidence", "Evidence");
			grid.Columns.Add("reference", "Reference");
			grid.Columns.Add("level", "Readiness Level");
			grid.Columns.Add("verdict", "Against Mandate (" + man_level + ")");
			grid.Columns[1].FillWeight = 250;
			grid.Columns[2].FillWeight = 150;
			foreach (ModelNode ev in evidence)
			{
				ReferenceData rd = Module1.get_reference_data(ev);
				int row = grid.Rows.Add(ev.uid, Module1.get_node_text(ev).Replace("\n", " "), rd == null ? "" : rd.text,
					ev.readiness_level.ToString(), Module1.readiness_verdict(ev.readiness_level, man_level));
				if (ev.readiness_level < man_level)
				{
					grid.Rows[row].Cells[4].Style.ForeColor = Color.DarkRed;
				}
			}
			int w = fh * 50;
			// Height grows with the rows, capped at 30 font heights and at least 6: at fh 16, five
			// rows give 64 + 6 × 24 = 208, and no rows give 88, raised to 96.
			int h = Math.Min(fh * 30, fh * 4 + (evidence.Count + 1) * (fh + 8));
			grid.Location = new Point(fh, label.Bottom + fh / 2);
			grid.Size = new Size(w, Math.Max(h, fh * 6));
			Controls.Add(grid);

			closeButton = new AppButton(this, "Close", fh, grid.Bottom + fh / 2);
			closeButton.DialogResult = DialogResult.Cancel;
			// Close serves as both cancel and accept, so Escape and Enter both close the dialog.
			CancelButton = closeButton;
			AcceptButton = closeButton;

			ClientSize = new Size(grid.Right + fh, closeButton.Bottom + fh);
			// Anchors are set after the final sizes, so the grid stretches with the form from that
			// layout.
			grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			Module1.place_form(this, location, fh);
			GC.KeepAlive(this);
		}
		catch
		{
			base.Dispose(true);
			throw;
		}
	}
}
