/*
 * Wraps a table shape. It reads the row and column counts once, builds a cell wrapper for every
 * position, and keeps flat lists of the cells' text frames and of the text ranges of cells that
 * hold text.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.DesignChecker.Model {
	public class PowerPointTable : IDisposable {
		public Table Table { get; private set; }
		public List<PowerPointCell> Cells { get; private set; }
		public List<PowerPointTextFrame> TextFrames { get; private set; }
		public List<OfficeTextRange> TextRanges { get; private set; }
		public int ColumnCount { get; private set; }
		public int RowCount { get; private set; }

		public PowerPointTable(Microsoft.Office.Interop.PowerPoint.Shape tblShp, Table tbl) {
			this.Table = tbl;
			var cols = tbl.Columns;
			this.ColumnCount = cols.Count;
			Marshal.ReleaseComObject(cols);
			var rows = tbl.Rows;
			this.RowCount = rows.Count;
			Marshal.ReleaseComObject(rows);
			this.Cells = new List<PowerPointCell>();
			this.TextFrames = new List<PowerPointTextFrame>();
			this.TextRanges = new List<OfficeTextRange>();
			// Cells are 1-based and added row by row, so a 2x3 table yields
			// (1,1),(1,2),(1,3),(2,1),(2,2),(2,3). Cells and TextFrames get RowCount*ColumnCount
			// entries, and TextRanges skips cells without text.
			for (int r = 1; r <= this.RowCount; r++) {
				for (int c = 1; c <= this.ColumnCount; c++) {
					var cell = new PowerPointCell(tblShp, tbl.Cell(r, c), r, c);
					this.Cells.Add(cell);
					this.TextFrames.Add(cell.Shape.TextFrame);
					if (cell.Shape.TextFrame.HasText == MsoTriState.msoTrue) {
						this.TextRanges.Add(cell.Shape.TextFrame.TextRange);
					}
				}
			}
		}

		/// <summary>
		/// Releases the table COM object, ignoring errors, then disposes each cell wrapper.
		/// </summary>
		public void Dispose() {
			if (this.Table != null) {
				try {
					Marshal.ReleaseComObject(this.Table);
				} catch {
				}
			}

			foreach (var c in this.Cells) {
				c.Dispose();
			}
		}
	}
}
