/*
 * Moves the selected block of table rows or columns one step in a drag direction, and writes sums
 * of selected cells into the cells next to them. A move checks the selection against header, total
 * and edge limits. It then rekeys the stored per-cell formatting and hyperlinks to the new
 * positions and copies the cells in their new order into a duplicate shape, which replaces the
 * current one through SetShape. After that it restores sizes and the selection and starts a timer.
 * The Updating flag, the UpdateRows/UpdateColumns lists and the fill error counters are state
 * shared with the rest of the class. Summing first asks CheckSumAreas which directions have room
 * and asks before overwriting, then parses each cell's text in a culture chosen by the decimal
 * separator.
 */
namespace telteZo.Modules.SmartElements.Elements {
    using telteZo.Helpers;
    using Microsoft.Office.Interop.PowerPoint;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Office = Microsoft.Office.Core;
    using PowerPoint = Microsoft.Office.Interop.PowerPoint;

    public partial class TableSmartElement : SmartElement {
        /// <summary>
        /// Treats the selection as the range from the first to the last selected row. That range
        /// moves one row, and the neighbouring row on the far side takes the freed slot: with rows
        /// 3-4 selected and Down, rows 3 and 4 end up at 4 and 5, and row 5 ends up at 3.
        /// </summary>
        public void MoveRows(DragType direction) {
            // Updating is set to true below, before the shape is rebuilt, so a call made while
            // that is in progress does nothing.
            if (this.Updating) {
                return;
            }
            // These counters are read by ShowWarning at the end of this method, so they start at
            // zero on every move.
            gradientErrors = 0;
            textureErrors = 0;
            pictureErrors = 0;
            // Fills hyperlinksIdentity, which is rekeyed per moved row below and reapplied by
            // SetHyperlinks once the new shape is in place.
            GetHyperlinksIdentity();
            var selectedRows = GetSelectedRows();
            if (selectedRows.Count == 0) {
                return;
            }
            var firstSelectedRow = selectedRows[0];
            var lastSelectedRow = selectedRows[selectedRows.Count - 1];
            // A separate list from selectedRows, which may be reversed below; this one keeps
            // ascending order, is shifted in place after the move and is used to reselect the
            // moved rows.
            var prevoiusSelectedRows = GetSelectedRows();
            // Loads the per-cell formatting maps (cellsColorNoStandard and the others) that are
            // rekeyed to the new row positions below.
            this.GetCellsNoStandard(true);
            // The outer height and width are captured before any change so they can be written
            // back after the rows are resized.
            var height = this.Shape.Height;
            var rowsIndex = new List<int>();
            var width = this.Shape.Width;
            var rowHeights = new List<float>();
            var columnWidths = new List<float>();
            var horizontalBanding = false;
            Table table = null;
            Rows rows = null; ;
            Columns columns = null;
            bool undoFix = false;
            try {
                // Paired with FillEmptyPlaceholders(false) in the finally block and before each
                // warning, so the false call runs on every exit path, early returns included.
                this.FillEmptyPlaceholders(true);
                table = this.Shape.Table;
                rows = table.Rows;
                columns = table.Columns;
                horizontalBanding = table.HorizBanding;
                // Moving every row changes nothing, so nothing is done; this return still runs the
                // finally block.
                if (selectedRows.Count == rows.Count) {
                    return;
                }
                // Blocks moving past the table edge, for example Down when the last selected row
                // is the last row. The && parts bind before ||, so each direction is checked only
                // against its own edge.
                if (direction == DragType.Down && lastSelectedRow >= rows.Count || direction == DragType.Up && firstSelectedRow <= 1) {
                    return;
                }
                // rowsIndex starts as 1..n and is permuted with the rows, so that after the move
                // entry i-1 names the original row now at position i. Heights are restored from it
                // at the end.
                for (int i = 1; i <= rows.Count; i++) {
                    rowsIndex.Add(i);
                    var row = rows[i];
                    rowHeights.Add(row.Height);
                    Marshal.ReleaseComObject(row);
                }
                for (int j = 1; j <= columns.Count; j++) {
                    var column = columns[j];
                    columnWidths.Add(column.Width);
                    Marshal.ReleaseComObject(column);
                }
                // firstRow..lastRow is the range that may move. A header row excludes row 1 and a
                // total row excludes the last row. When a style is applied, its TopRows and
                // BottomRows counts replace this: with 10 rows, TopRows 2 and BottomRows 1, the
                // range is 3..9.
                var firstRow = table.FirstRow ? 2 : 1;
                var lastRow = table.LastRow ? rows.Count - 1 : rows.Count;
                if (!IsStyleNone()) {
                    if (Table.TopRows > 0) {
                        firstRow = 1 + Table.TopRows;
                    }

                    if (Table.BottomRows > 0) {
                        lastRow = rows.Count - Table.BottomRows;
                    }
                }

                // A selection that reaches into both the header area and the total area is ignored
                // without a warning.
                if (selectedRows.Any(i => i < firstRow) && selectedRows.Any(i => i > lastRow)) {
                    return;
                }

                // For Down the bottom row is handled first, so each one-step shift below works on
                // the row nearest the destination before the row behind it.
                if (direction == DragType.Down) {
                    //reverse selectedRows in order to process base on correct order
                    selectedRows = selectedRows.Reverse<int>().ToList();
                }

                // UpdateRows holds the selected rows plus the neighbour that trades places with
                // them. With rows 3-4, Up gives [2,3,4] and Down gives [4,3,5];
                // UpdateRowsNoStandard is the same list sorted.
                this.UpdateRows = new List<int>();
                foreach (int row in selectedRows) {
                    this.UpdateRows.Add(row);
                }

                if (direction == DragType.Down) {
                    this.UpdateRows.Add((lastSelectedRow + 1));
                }

                if (direction == DragType.Up) {
                    this.UpdateRows.Insert(0, firstSelectedRow - 1);
                }

                bool ok = true;
                // If the neighbour lies in the header or total range, the move is refused. Both
                // warnings can appear when both ranges are hit, and the method returns after
                // showing them.
                if (this.UpdateRows.Any(i => i < firstRow)) {
                    this.FillEmptyPlaceholders(false);
                    UiHelpers.ShowWarning(resources.GetString("TableHeaderRowNoMoved_Warning"), FormLocation.NearCursor);
                    ok = false;
                }
                if (this.UpdateRows.Any(i => i > lastRow)) {
                    this.FillEmptyPlaceholders(false);
                    UiHelpers.ShowWarning(resources.GetString("TableTotalRowNoMoved_Warning"), FormLocation.NearCursor);
                    ok = false;
                }
                if (!ok) {
                    return;
                }

                // From here on, new calls to MoveRows or MoveColumns return at once; this method
                // does not set the flag back.
                this.Updating = true;

                this.UpdateRowsNoStandard = this.UpdateRows.OrderBy(i => i).ToList();
                foreach (var selectedRow in selectedRows) {
                    int newSelectedRow = (direction == DragType.Down ? selectedRow + 1 : selectedRow - 1);
                    // For each moved row, every formatting map, the hyperlink map and rowsIndex
                    // are rekeyed from the old row number to the new one. The color and hyperlink
                    // maps are updated through ref calls on their key lists; the other maps are
                    // replaced by the returned values.
                    this.ResetNoStandardProp(ref this.cellsColorNoStandard, ResetRowPoints(this.cellsColorNoStandard.Keys.ToList(), selectedRow, newSelectedRow));
                    this.cellsGradientNoStandard = ResetRowPoints(this.cellsGradientNoStandard, selectedRow, newSelectedRow);
                    this.cellsTextureNoStandard = ResetRowPoints(this.cellsTextureNoStandard, selectedRow, newSelectedRow);
                    this.cellsPatternNoStandard = ResetRowPoints(this.cellsPatternNoStandard, selectedRow, newSelectedRow);
                    this.cellsPictureNoStandard = ResetRowPoints(this.cellsPictureNoStandard, selectedRow, newSelectedRow);
                    ResetHyperlinks(ref hyperlinksIdentity, ResetRowPoints(this.hyperlinksIdentity.Keys.ToList(), selectedRow, newSelectedRow));
                    rowsIndex = ResetColumnsOrRows(rowsIndex, selectedRow, newSelectedRow);
                }
                // A row move touches every column, so all columns are marked for update.
                this.UpdateColumns = GetAllColumns();
                this.UpdateColumnsNoStandard = GetAllColumns();

                // Read while the old table reference is still held, because the references are
                // released just below.
                var isHighlightOrSpecialFill = IsHighlightOrSpecialFill(table);
                //now we can dispose rows, columns, table
                if (rows != null) {
                    Marshal.ReleaseComObject(rows);
                    rows = null;
                }
                if (columns != null) {
                    Marshal.ReleaseComObject(columns);
                    columns = null;
                }
                if (table != null) {
                    Marshal.ReleaseComObject(table);
                    table = null;
                }

                // The position is saved so the replacement shape can be put exactly where the
                // original was.
                float left = this.Shape.Left;
                float top = this.Shape.Top;

                ShapeRange duplicateShape = null;
                try {
                    PowerPoint.Shape undoShape = null;
                    // Highlight or special fills take the GetShapeDuplicate path. Otherwise a
                    // plain Duplicate is placed at the original z-order. Only duplicateShape is
                    // released in the finally block below.
                    if (!isHighlightOrSpecialFill) {
                        int zOrderPosition = Shape.ZOrderPosition;
                        duplicateShape = this.Shape.Duplicate();
                        undoShape = duplicateShape[1];
                        PowerPointHelpers.SetZOrderPosition(undoShape, zOrderPosition);
                    } else {
                        undoShape = GetShapeDuplicate(this.Shape, false);
                    }

                    // Cells are read from the unchanged current shape and written into the copy,
                    // so the order of the copies does not matter here. With rows 3-4 and Down, 3
                    // goes to 4 and 4 goes to 5, and then neighbour row 5 goes to 3.
                    for (int selectedRow = firstSelectedRow; selectedRow <= lastSelectedRow; selectedRow++) {
                        int rowTo = (direction == DragType.Down ? selectedRow + 1 : selectedRow - 1);
                        List<Microsoft.Office.Interop.PowerPoint.Shape> cells = this.GetRowCells(selectedRow, GetAllColumns());
                        SetRowCells(undoShape, rowTo, cells);
                    }
                    int rowFrom = (direction == DragType.Down ? lastSelectedRow + 1 : firstSelectedRow - 1);
                    int neighbourRowTo = (direction == DragType.Down ? firstSelectedRow : lastSelectedRow);
                    List<Microsoft.Office.Interop.PowerPoint.Shape> neighbourCells = this.GetRowCells(rowFrom, GetAllColumns());
                    SetRowCells(undoShape, neighbourRowTo, neighbourCells);

                    // SetShape makes the copy the element's shape. Name, left and top are then
                    // copied over from the original.
                    string name = this.Shape.Name;
                    SetShape(undoShape);
                    this.Shape.Name = name;
                    this.Shape.Left = left;
                    this.Shape.Top = top;
                }
                catch (Exception ex) {
                    UiHelpers.LogError(ex);
                }
                finally {
                    if (duplicateShape != null) {
                        Marshal.ReleaseComObject(duplicateShape);
                        duplicateShape = null;
                    }
                }

                // Moves the saved selection one step with the rows, so rows 3-4 moved Down are
                // reselected as 4-5.
                for (int i = 0; i < prevoiusSelectedRows.Count; i++) {
                    prevoiusSelectedRows[i] = (direction == DragType.Down ? prevoiusSelectedRows[i] + 1 : prevoiusSelectedRows[i] - 1);
                }

                // Recomputed for the new shape set by SetShape.
                this.UpdateColumns = GetAllColumns();
                this.UpdateColumnsNoStandard = GetAllColumns();

                // With horizontal banding, shading depends on row position, so the whole table is
                // refreshed; otherwise only borders are redrawn.
                if (horizontalBanding) {
                    UpdateTable();
                }
                else {
                    Update(Redraw.Borders);
                }
                // References are fetched again from the new shape. Row i gets the height of
                // original row rowsIndex[i-1]: after rows 3-4 move Down in a 5-row table,
                // rowsIndex is [1,2,5,3,4], so row 3 takes row 5's old height. A failure on one
                // row is skipped and the loop goes on.
                table = this.Shape.Table;
                rows = table.Rows;
                columns = table.Columns;
                for (int i = 1; i <= rows.Count; i++) {
                    Microsoft.Office.Interop.PowerPoint.Row row = null;
                    try {
                        row = rows[i];
                        row.Height = rowHeights[rowsIndex[i - 1] - 1];
                    }
                    catch { }
                    finally {
                        if (row != null)
                            Marshal.ReleaseComObject(row);
                    }
                }
                // A row move does not reorder columns, so the widths are restored by position.
                for (int j = 1; j <= columns.Count; j++) {
                    Microsoft.Office.Interop.PowerPoint.Column column = null;
                    try {
                        column = columns[j];
                        column.Width = columnWidths[j - 1];
                    }
                    catch { }
                    finally {
                        if (column != null)
                            Marshal.ReleaseComObject(column);
                    }
                }
                this.SetHyperlinks();
                // The outer size is restored after the per-row heights, since changing row heights
                // can change the shape's size.
                this.Shape.Height = height;
                this.Shape.Width = width;
                this.SelectRows(prevoiusSelectedRows);

                // Set only when the whole move succeeded, so the finally block calls UndoFix only
                // then. Each move creates a new 100 ms timer, stored in the timer field, that
                // raises MoveRowsColumnsTimer_Elapsed.
                undoFix = true;
                timer = new System.Timers.Timer(100d);
                timer.Elapsed += MoveRowsColumnsTimer_Elapsed;
                timer.Start();
            }
            catch (Exception ex) {
                UiHelpers.LogError(ex);
            }
            finally {
                // Releases any references still held; those set to null above are skipped.
                if (rows != null) {
                    Marshal.ReleaseComObject(rows);
                }
                if (columns != null) {
                    Marshal.ReleaseComObject(columns);
                }
                if (table != null) {
                    Marshal.ReleaseComObject(table);
                }

                FillEmptyPlaceholders(false);

                if (undoFix)
                    PowerPointHelpers.UndoFix();
            }

            // Reached only when the try block runs to its end or an exception is caught. The early
            // returns inside the try skip this warning.
            ShowWarning(this.gradientErrors, this.textureErrors, pictureErrors);
        }

        /// <summary>
        /// Works like MoveRows with columns in place of rows. Rows keep their order, so their
        /// heights are restored by position, while colsIndex tracks the original column for each
        /// width. With columns 2-3 moved Left, columns 2 and 3 end up at 1 and 2, and column 1 ends
        /// up at 3.
        /// </summary>
        public void MoveColumns(DragType direction) {
            if (this.Updating) {
                return;
            }
            gradientErrors = 0;
            textureErrors = 0;
            pictureErrors = 0;
            GetHyperlinksIdentity();
            var selectedCols = GetSelectedColumns();
            if (selectedCols.Count == 0) {
                return;
            }
            var height = this.Shape.Height;
            var width = this.Shape.Width;
            var firstSelectedCol = selectedCols[0];
            var lastSelectedCol = selectedCols[selectedCols.Count - 1];
            // Kept in ascending order and shifted after the move, so the moved columns can be
            // reselected.
            var prevoiusSelectedCols = GetSelectedColumns();
            this.GetCellsNoStandard(true);
            var columnWidths = new List<float>();
            var rowHeights = new List<float>();
            var colsIndex = new List<int>();
            var verticalBanding = false;
            Table table = null;
            Columns columns = null;
            Rows rows = null;
            bool undoFix = false;
            try {
                FillEmptyPlaceholders(true);
                table = this.Shape.Table;
                verticalBanding = table.VertBanding;
                columns = table.Columns;
                rows = table.Rows;
                // Moving every column changes nothing; this return and those below still run the
                // finally block.
                if (selectedCols.Count == columns.Count) {
                    return;
                }
                if (direction == DragType.Right && lastSelectedCol >= columns.Count || direction == DragType.Left && firstSelectedCol <= 1) {
                    return;
                }
                for (int i = 1; i <= rows.Count; i++) {
                    var row = rows[i];
                    rowHeights.Add(row.Height);
                    Marshal.ReleaseComObject(row);
                }
                for (int j = 1; j <= columns.Count; j++) {
                    colsIndex.Add(j);
                    var column = columns[j];
                    columnWidths.Add(column.Width);
                    Marshal.ReleaseComObject(column);
                }
                // firstCol..lastCol is the range that may move. A first column excludes column 1
                // and a last column excludes the final column, and a style's LeftColumns and
                // RightColumns counts replace this: with 8 columns and LeftColumns 1, the range
                // starts at 2.
                var firstCol = table.FirstCol ? 2 : 1;
                var lastCol = table.LastCol ? columns.Count - 1 : columns.Count;

                if (!IsStyleNone()) {
                    if (Table.LeftColumns > 0) {
                        firstCol = 1 + Table.LeftColumns;
                    }

                    if (Table.RightColumns > 0) {
                        lastCol = columns.Count - Table.RightColumns;
                    }
                }
                // A selection that reaches into both edge areas is ignored without a warning.
                if (selectedCols.Any(i => i < firstCol) && selectedCols.Any(j => j > lastCol)) {
                    return;
                }

                // For Right the rightmost column is handled first, so each one-step shift works on
                // the column nearest the destination before the one behind it.
                if (direction == DragType.Right) {
                    //reverse selectedColumns in order to process base on correct order
                    selectedCols = selectedCols.Reverse<int>().ToList();
                }

                // With columns 2-3, Left gives [1,2,3] and Right gives [3,2,4]; the neighbour
                // entry is what the edge checks below test.
                this.UpdateColumns = new List<int>();
                foreach (int column in selectedCols) {
                    this.UpdateColumns.Add(column);
                }

                if (direction == DragType.Right) {
                    this.UpdateColumns.Add((lastSelectedCol + 1));
                }

                if (direction == DragType.Left) {
                    this.UpdateColumns.Insert(0, firstSelectedCol - 1);
                }

                bool ok = true;
                if (this.UpdateColumns.Any(j => j < firstCol)) {
                    this.FillEmptyPlaceholders(false);
                    UiHelpers.ShowWarning(resources.GetString("TableFirstColumnNoMoved_Warning"), FormLocation.NearCursor);
                    ok = false;
                }
                if (this.UpdateColumns.Any(j => j > lastCol)) {
                    this.FillEmptyPlaceholders(false);
                    UiHelpers.ShowWarning(resources.GetString("TableLastColumnNoMoved_Warning"), FormLocation.NearCursor);
                    ok = false;
                }
                if (!ok) {
                    return;
                }

                // From here on, further move calls return at once until the flag is cleared
                // elsewhere.
                this.Updating = true;

                this.UpdateColumnsNoStandard = this.UpdateColumns.OrderBy(i => i).ToList();
                // Rekeys every formatting map, the hyperlinks and colsIndex from each moved column
                // to its new position.
                foreach (var selectedCol in selectedCols) {
                    int newSelectedCol = (direction == DragType.Right ? selectedCol + 1 : selectedCol - 1);
                    this.ResetNoStandardProp(ref cellsColorNoStandard, ResetColumnPoints(this.cellsColorNoStandard.Keys.ToList(), selectedCol, newSelectedCol));
                    this.cellsGradientNoStandard = ResetColumnPoints(this.cellsGradientNoStandard, selectedCol, newSelectedCol);
                    this.cellsTextureNoStandard = ResetColumnPoints(this.cellsTextureNoStandard, selectedCol, newSelectedCol);
                    this.cellsPatternNoStandard = ResetColumnPoints(this.cellsPatternNoStandard, selectedCol, newSelectedCol);
                    this.cellsPictureNoStandard = ResetColumnPoints(this.cellsPictureNoStandard, selectedCol, newSelectedCol);
                    ResetHyperlinks(ref hyperlinksIdentity, ResetColumnPoints(this.hyperlinksIdentity.Keys.ToList(), selectedCol, newSelectedCol));
                    colsIndex = ResetColumnsOrRows(colsIndex, selectedCol, newSelectedCol);
                }
                this.UpdateRows = GetAllRows();
                this.UpdateRowsNoStandard = GetAllRows();

                // Only columns and table are released here; the rows reference is held until it is
                // fetched again from the new shape.
                var isHighlightOrSpecialFill = IsHighlightOrSpecialFill(table);
                //now we can dispose columns, table
                if (columns != null) {
                    Marshal.ReleaseComObject(columns);
                    columns = null;
                }
                if (table != null) {
                    Marshal.ReleaseComObject(table);
                    table = null;
                }


                float left = this.Shape.Left;
                float top = this.Shape.Top;

                ShapeRange duplicateShape = null;
                try {
                    PowerPoint.Shape undoShape = null;
                    if (!isHighlightOrSpecialFill) {
                        int zOrderPosition = Shape.ZOrderPosition;
                        duplicateShape = this.Shape.Duplicate();
                        undoShape = duplicateShape[1];
                        PowerPointHelpers.SetZOrderPosition(undoShape, zOrderPosition);
                    } else {
                        undoShape = GetShapeDuplicate(this.Shape, false);
                    }

                    // Cells are read from the current shape and written into the copy. With
                    // columns 2-3 and Right, 2 goes to 3 and 3 goes to 4, and then neighbour
                    // column 4 goes to 2.
                    for (int selectedCol = firstSelectedCol; selectedCol <= lastSelectedCol; selectedCol++) {
                        int colTo = (direction == DragType.Right ? selectedCol + 1 : selectedCol - 1);
                        List<Microsoft.Office.Interop.PowerPoint.Shape> cells = this.GetColumnCells(selectedCol, GetAllRows());
                        SetColumnCells(undoShape, colTo, cells);
                    }
                    int colFrom = (direction == DragType.Right ? lastSelectedCol + 1 : firstSelectedCol - 1);
                    int neighbourColTo = (direction == DragType.Right ? firstSelectedCol : lastSelectedCol);
                    List<Microsoft.Office.Interop.PowerPoint.Shape> neighbourCells = this.GetColumnCells(colFrom, GetAllRows());
                    SetColumnCells(undoShape, neighbourColTo, neighbourCells);

                    string name = this.Shape.Name;
                    SetShape(undoShape);
                    this.Shape.Name = name;
                    this.Shape.Left = left;
                    this.Shape.Top = top;
                }
                catch (Exception ex) {
                    UiHelpers.LogError(ex);
                }
                finally {
                    if (duplicateShape != null) {
                        Marshal.ReleaseComObject(duplicateShape);
                        duplicateShape = null;
                    }
                }

                for (int i = 0; i < prevoiusSelectedCols.Count; i++) {
                    prevoiusSelectedCols[i] = (direction == DragType.Right ? prevoiusSelectedCols[i] + 1 : prevoiusSelectedCols[i] - 1);
                }

                // With vertical banding, shading depends on column position, so the whole table is
                // refreshed; otherwise only borders are redrawn.
                if (verticalBanding) {
                    UpdateTable();
                }
                else {
                    Update(Redraw.Borders);
                }
                table = this.Shape.Table;
                columns = table.Columns;
                rows = table.Rows;
                for (int i = 1; i <= rows.Count; i++) {
                    Microsoft.Office.Interop.PowerPoint.Row row = null;
                    try {
                        row = rows[i];
                        row.Height = rowHeights[i - 1];
                    }
                    catch { }
                    finally {
                        if (row != null)
                            Marshal.ReleaseComObject(row);
                    }
                }
                // Column i gets the width of original column colsIndex[i-1]. This loop has no
                // catch of its own, so a failure on one column goes to the outer catch and skips
                // the hyperlink, size and selection steps after it.
                for (int i = 1; i <= columns.Count; i++) {
                    Microsoft.Office.Interop.PowerPoint.Column column = null;
                    try {
                        column = columns[i];
                        column.Width = columnWidths[colsIndex[i - 1] - 1];
                    }
                    finally {
                        if (column != null)
                            Marshal.ReleaseComObject(column);
                    }
                }
                this.SetHyperlinks();
                this.Shape.Height = height;
                this.Shape.Width = width;
                this.SelectColumns(prevoiusSelectedCols, null);

                undoFix = true;
                timer = new System.Timers.Timer(100d);
                timer.Elapsed += MoveRowsColumnsTimer_Elapsed;
                timer.Start();
            }
            catch (Exception ex) {
                UiHelpers.LogError(ex);
            }
            finally {
                if (rows != null) {
                    Marshal.ReleaseComObject(rows);
                }
                if (columns != null) {
                    Marshal.ReleaseComObject(columns);
                }
                if (table != null) {
                    Marshal.ReleaseComObject(table);
                }

                FillEmptyPlaceholders(false);

                if (undoFix)
                    PowerPointHelpers.UndoFix();
            }

            ShowWarning(this.gradientErrors, this.textureErrors, pictureErrors);
        }

        /// <summary>
        /// Nothing is shown when all three counts are zero. Otherwise the message has a heading
        /// line, then one line for each nonzero count in the order pictures, gradients, textures.
        /// Trim drops the trailing newline.
        /// </summary>
        private void ShowWarning(int gradientErrors, int textureErrors, int pictureErrors) {
            if (gradientErrors + textureErrors + pictureErrors == 0) {
                return;
            }

            string warning = resources.GetString("TableCellFillsCouldNotBePreserved_Warning") + Environment.NewLine;

            if (pictureErrors > 0) {
                warning = warning +
                          string.Format(resources.GetString("TableCellFillsCouldNotBePreserved_Warning_Pictures"), pictureErrors) +
                          Environment.NewLine;
            }
            if (gradientErrors > 0) {
                warning = warning +
                          string
                              .Format(resources.GetString("TableCellFillsCouldNotBePreserved_Warning_Gradients"), gradientErrors) +
                          Environment.NewLine;
            }
            if (textureErrors > 0) {
                warning = warning +
                          string
                              .Format(resources.GetString("TableCellFillsCouldNotBePreserved_Warning_Textures"), textureErrors) +
                          Environment.NewLine;
            }
            UiHelpers.ShowWarning(warning.Trim(), FormLocation.NearCursor);
        }

        /// <summary>
        /// Sums go one column past the last selected column, or one before the first when rtl, and
        /// one row below the last selected row. With rows 2-3 and columns 2-4 left to right, row
        /// sums go to column 5, column sums to row 4 and the grand total to cell (4,5). Rows or
        /// columns whose texts are all blank are skipped, so their target cells keep their text.
        /// Any failure, such as an empty selection or a target outside the table, ends the method
        /// silently.
        /// </summary>
        public void Sum(bool horizontal, bool vertical, bool rtl, bool grandTotal, string decimalSeparator) {
            // The question is asked only when some target cell already has non-blank text, and its
            // default button is No.
            if (SumAreaOverwrite(horizontal, vertical, rtl, grandTotal) &&
                UiHelpers.AskQuestion(resources.GetString("TableSum_ConfirmOverwrite"),
                    MessageBoxButtons.YesNo,
                    MessageBoxDefaultButton.Button2,
                    FormLocation.NearCursor,
                    MessageBoxIcon.Question) == DialogResult.No) {
                return;
            }
            Table table = null;
            try {
                table = this.Shape.Table;
                List<int> rows = this.GetSelectedRows();
                List<int> cols = this.GetSelectedColumns();
                int lastRow = rows[rows.Count - 1] + 1;
                int lastCol = (!rtl ? cols[cols.Count - 1] + 1 : cols[0] - 1);

                if (horizontal) {
                    foreach (int row in rows) {
                        List<string> numbers = GetRowTexts(row, cols);
                        if (numbers.Any(t => !string.IsNullOrWhiteSpace(t))) {
                            Cell cl = table.Cell(row, lastCol);
                            SetSum(numbers, cl, decimalSeparator);
                            Marshal.ReleaseComObject(cl);
                        }
                    }
                }

                if (vertical) {
                    foreach (var col in cols) {

                        List<string> numbers = GetColumnTexts(col, rows);
                        if (numbers.Any(t => !string.IsNullOrWhiteSpace(t))) {
                            Cell cl = table.Cell(lastRow, col);
                            SetSum(numbers, cl, decimalSeparator);
                            Marshal.ReleaseComObject(cl);
                        }
                    }
                }

                if (grandTotal) {
                    List<string> numbers = GetTexts(rows, cols);
                    if (numbers.Any(t => !string.IsNullOrWhiteSpace(t))) {
                        Cell cl = table.Cell(lastRow, lastCol);
                        SetSum(numbers, cl, decimalSeparator);
                        Marshal.ReleaseComObject(cl);
                    }
                }
            }
            catch {
            }
            finally {
                if (table != null) {
                    Marshal.ReleaseComObject(table);
                }
            }
        }

        /// <summary>
        /// NumberStyles.Number accepts thousands separators and a sign. With "," as the separator,
        /// "1.234,5" reads as 1234.5, and otherwise "1,234.5" does. The result is written in the
        /// same culture. Decimal addition keeps the largest scale of the inputs, so 1.10 plus 2.20
        /// is written as "3,30" or "3.30".
        /// </summary>
        private void SetSum(List<string> numbers, Cell cl, string decimalSeparator) {
            decimal sum = 0;

            foreach (string number in numbers) {
                decimal val;
                // Each value is parsed with the culture that matches the decimal separator, and
                // text that does not parse in that culture is skipped.
                if (decimal.TryParse(number, NumberStyles.Number, decimalSeparator == "," ? new CultureInfo("de") : new CultureInfo("en-US"), out val)) {
                    sum += val;
                }
            }

            PowerPoint.Shape shape = null;
            PowerPoint.TextFrame2 textFrame = null;
            Office.TextRange2 range = null;

            try {
                shape = cl.Shape;
                textFrame = shape.TextFrame2;
                range = textFrame.TextRange;
                // The old text is deleted and the sum is written in its place; if reading the
                // cell's text range fails, the cell is left unchanged.
                range.Delete();
                range.Text = sum.ToString(decimalSeparator == "," ? new CultureInfo("de") : new CultureInfo("en-US"));
            }
            catch { }
            finally {
                if (range != null) {
                    Marshal.ReleaseComObject(range);
                }
                if (textFrame != null) {
                    Marshal.ReleaseComObject(textFrame);
                }
                if (shape != null) {
                    Marshal.ReleaseComObject(shape);
                }
            }
        }

        /// <summary>
        /// Checks the same target cells that Sum writes and returns true at the first one holding
        /// non-blank text. Unlike Sum, it checks every target even when its source row or column is
        /// blank. Any failure, such as an empty selection, counts as nothing to overwrite.
        /// </summary>
        private bool SumAreaOverwrite(bool horizontal, bool vertical, bool rtl, bool grandTotal) {
            Table table = null;
            try {
                table = this.Shape.Table;
                List<int> rows = this.GetSelectedRows();
                List<int> cols = this.GetSelectedColumns();
                int lastCol = (!rtl ? cols[cols.Count - 1] + 1 : cols[0] - 1);
                int lastRow = rows[rows.Count - 1] + 1;

                if (horizontal) {
                    foreach (int row in rows) {
                        if (!string.IsNullOrWhiteSpace(GetCellText(table, row, lastCol))) {
                            return true;
                        }
                    }
                }

                if (vertical) {
                    foreach (var col in cols) {
                        if (!string.IsNullOrWhiteSpace(GetCellText(table, lastRow, col))) {
                            return true;
                        }
                    }
                }

                if (grandTotal && !string.IsNullOrWhiteSpace(GetCellText(table, lastRow, lastCol))) {
                    return true;
                }
            }
            catch {
            }
            finally {
                if (table != null) {
                    Marshal.ReleaseComObject(table);
                }
            }

            return false;
        }

        /// <summary>
        /// Sets Horizontal when the selection ends before the last column, HorizontalRtl when it
        /// starts after column 1, and Vertical when it ends before the last row. In a 5-column,
        /// 6-row table with columns 2-5 and rows 1-3 selected, the result is HorizontalRtl and
        /// Vertical. If a step throws, for example on an empty column selection, the flags gathered
        /// so far are returned.
        /// </summary>
        public SumAreas CheckSumAreas() {
            SumAreas sumAreas = SumAreas.None;

            Table table = null;
            Columns columns = null;
            Rows rows = null;

            try {
                table = this.Shape.Table;
                columns = table.Columns;

                List<int> cols = this.GetSelectedColumns();
                if (cols[cols.Count - 1] != columns.Count) {
                    sumAreas = sumAreas | SumAreas.Horizontal;
                }

                if (cols[0] != 1) {
                    sumAreas = sumAreas | SumAreas.HorizontalRtl;
                }

                rows = table.Rows;
                List<int> rrows = this.GetSelectedRows();
                if (rrows[rrows.Count - 1] != rows.Count) {
                    sumAreas = sumAreas | SumAreas.Vertical;
                }
            }
            catch {
            }
            finally {
                if (rows != null) {
                    Marshal.ReleaseComObject(rows);
                }
                if (columns != null) {
                    Marshal.ReleaseComObject(columns);
                }
                if (table != null) {
                    Marshal.ReleaseComObject(table);
                }
            }
            return sumAreas;
        }
    }
}
