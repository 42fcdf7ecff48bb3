/*
 * Rebuilds a PowerPoint table shape so that its cells pick up the current table style, applies
 * layout formatting and borders to the rightmost columns, and reorders table rows by one or more
 * key columns. Rebuilding and sorting follow the same path. The code captures the row heights,
 * column widths and style flags of the existing table, produces a second shape, copies cell
 * content into it and hands it to SetShape. It then restores the saved sizes on the result. Empty
 * text placeholders on the slide are filled with a zero-width space by FillEmptyPlaceholders(true)
 * and cleared by FillEmptyPlaceholders(false), which the callers here pair around the work. COM
 * objects taken from the interop API are released with Marshal.ReleaseComObject once they are no
 * longer needed, and many failures are swallowed or logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Microsoft.Office.Interop.PowerPoint;
using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;
using Cell = Microsoft.Office.Interop.PowerPoint.Cell;
using Column = Microsoft.Office.Interop.PowerPoint.Column;
using Columns = Microsoft.Office.Interop.PowerPoint.Columns;
using Row = Microsoft.Office.Interop.PowerPoint.Row;
using Rows = Microsoft.Office.Interop.PowerPoint.Rows;
using Borders = Microsoft.Office.Interop.PowerPoint.Borders;
using LineFormat = Microsoft.Office.Interop.PowerPoint.LineFormat;
using Microsoft.Office.Core;
using System.Resources;
using System.Xml;
using Table = Microsoft.Office.Interop.PowerPoint.Table;
using TableStyle = Microsoft.Office.Interop.PowerPoint.TableStyle;
using telteZo.Helpers;
using System.Linq;
using telteZo.Forms;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Word=Microsoft.Office.Interop.Word;

namespace telteZo.Modules.SmartElements.Elements
{
    public partial class TableSmartElement : SmartElement
    {

        #region Private Methods

        /// <summary>
        /// Formats the last Table.RightColumns columns counting from the right: n = 1 is the
        /// table's last column and n = Table.RightColumns is the leftmost column of that block.
        /// With onlyBorders true, cell fill, font and alignment are left alone and only borders are
        /// rewritten. Example: with 5 columns and Table.RightColumns = 2, n = 1 handles column 5
        /// and n = 2 handles column 4.
        /// </summary>
        private void SetRightColumns(bool onlyBorders = false)
        {
            Table table = null;
            Columns columns = null;
            Rows rows = null;
            try
            {
                table = Shape.Table;
                columns = table.Columns;
                rows = table.Rows;
                // These four values are declared outside the column loop. When Layout.RightColumns
                // has fewer entries than Table.RightColumns, the remaining columns reuse the XML
                // and borders of the last entry read. When Layout.RightColumns is null or empty,
                // all four stay null.
                XmlElement rightColumnXml = null;
                XmlElement borderBord = null;
                XmlElement borderHorizontal = null;
                XmlElement borderVertical = null;
                for (int n = 1; n <= Table.RightColumns; n++)
                {
                    if (Layout.RightColumns != null && n <= Layout.RightColumns.Count)
                    {
                        rightColumnXml = Layout.RightColumns[n - 1];
                        // Any of the three border definitions may come back null, which sends that
                        // edge into the removal branches below instead of FormatLine.
                        borderBord = Layout.GetRightColumnBorder(rightColumnXml, BorderType.Bord);
                        borderHorizontal = Layout.GetRightColumnBorder(rightColumnXml, BorderType.InnerHorizontal);
                        borderVertical = Layout.GetRightColumnBorder(rightColumnXml, BorderType.InnerVertical);
                    }
                    for (int m = 1; m <= rows.Count; m++)
                    {
                        Cell cell=null;
                        Borders borders = null;
                        try
                        {
                            // columns.Count - n + 1 turns the right-based n into the 1-based
                            // column index from the left, e.g. 5 - 2 + 1 = 4.
                            cell = table.Cell(m, columns.Count - n + 1);
                            borders = cell.Borders;

                            // cell background and font
                            if (!onlyBorders)
                            {
                                // Only cells accepted by SollCellUpdate get new content
                                // formatting. With layout XML for this column, FormatCell applies
                                // it. Otherwise SetCellInStyle applies the rgbBord, styleFontBord
                                // and alignmentBord values.
                                if (SollCellUpdate(m, columns.Count - n + 1))
                                {
                                    if (rightColumnXml != null)
                                        FormatCell(cell, rightColumnXml, rgbBord, styleFontBord, alignmentBord);
                                    else
                                        SetCellInStyle(cell, rgbBord, styleFontBord, alignmentBord);
                                }
                            }

                            // remove cell borders
                            if (borderBord == null || borderHorizontal == null || borderVertical == null)
                                RemoveCellBorders(cell, true);

                            // set vertical inner border
                            if (borderVertical != null)
                            {
                                // The left edge of the block's leftmost column counts as an inner
                                // line only when no bord border is defined. Otherwise that edge is
                                // skipped here and set by the bord step further down, so the two
                                // never compete.
                                if (n != Table.RightColumns || borderBord == null)
                                {
                                    LineFormat leftBorderFormat = borders[PpBorderType.ppBorderLeft];
                                    FormatLine(leftBorderFormat, borderVertical);
                                    // Each LineFormat returned by the Borders indexer is its own
                                    // COM reference and is released right after FormatLine.
                                    Marshal.ReleaseComObject((object)leftBorderFormat);
                                }
                                // n == 1 is the table's last column, whose right edge is the outer
                                // table edge, so it never receives the inner vertical line.
                                if (n != 1)
                                {
                                    LineFormat rightBorderFormat = borders[PpBorderType.ppBorderRight];
                                    FormatLine(rightBorderFormat, borderVertical);
                                    Marshal.ReleaseComObject((object)rightBorderFormat);
                                }
                            }
                            else
                            {
                                // Without an inner vertical definition the same edges are cleared
                                // instead, with the same two exceptions for the block's outer left
                                // edge and the table's right edge.
                                if (n != Table.RightColumns || borderBord == null)
                                    RemoveCellBorder(cell, PpBorderType.ppBorderLeft);
                                if (n != 1)
                                    RemoveCellBorder(cell, PpBorderType.ppBorderRight);
                            }

                            // set horizontal inner border 
                            if (borderHorizontal != null)
                            {
                                // The top edge of row 1 and the bottom edge of the last row are
                                // the table's outer edges and are skipped. Every edge between two
                                // rows in this column gets the inner horizontal line.
                                if (m != 1)
                                {
                                    LineFormat topBorderFormat = borders[PpBorderType.ppBorderTop];
                                    FormatLine(topBorderFormat, borderHorizontal);
                                    Marshal.ReleaseComObject((object)topBorderFormat);
                                }
                                if (m != rows.Count)
                                {
                                    LineFormat bottomBorderFormat = borders[PpBorderType.ppBorderBottom];
                                    FormatLine(bottomBorderFormat, borderHorizontal);
                                    Marshal.ReleaseComObject((object)bottomBorderFormat);
                                }
                            }
                            else
                            {
                                // Mirrors the branch above: inner horizontal edges are removed,
                                // outer top and bottom edges are kept.
                                if (m != 1)
                                    RemoveCellBorder(cell, PpBorderType.ppBorderTop);
                                if (m != rows.Count)
                                    RemoveCellBorder(cell, PpBorderType.ppBorderBottom);
                            }

                            // set border bord
                            if (n == Table.RightColumns && borderBord != null)
                            {
                                // The bord line marks the left edge of the whole right-column
                                // block. It is written only on the leftmost column of the block
                                // and only when a bord definition exists, which is exactly the
                                // edge the vertical step left untouched.
                                LineFormat leftBorderFormat = borders[PpBorderType.ppBorderLeft];
                                FormatLine(leftBorderFormat, borderBord);
                                Marshal.ReleaseComObject((object)leftBorderFormat);
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            // Releasing borders and cell in finally keeps each per-cell COM
                            // reference from lingering even when formatting throws. The empty
                            // catch lets the loop go on with the next row.
                            if (borders != null)
                            {
                                Marshal.ReleaseComObject((object)borders);
                                borders = null;
                            }
                            if (cell != null)
                            {
                                Marshal.ReleaseComObject((object)cell);
                                cell = null;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // The collections and the table are released after all cells are done, whether the
                // loops finished or were cut short by an exception.
                if (rows != null)
                {
                    Marshal.ReleaseComObject((object)rows);
                    rows = null;
                }
                if (columns != null)
                {
                    Marshal.ReleaseComObject((object)columns);
                    columns = null;
                }
                if (table != null)
                {
                    Marshal.ReleaseComObject((object)table);
                    table = null;
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Update the table with an updated excel-style
        /// </summary>
        public void UpdateInStyle()
        {
            // The shape is rebuilt first, then the selection moves to cell (1,1). Selecting is
            // raised only for the duration of the SelectColumns call.
            UpdateShapeInStyle();

            // One-element lists of 1-based indexes: column 1 and row 1.
            List<int> cs = new List<int> { 1 };
            List<int> rs = new List<int> { 1 };

            Selecting = true;
            SelectColumns(cs, rs);
            Selecting = false;
        }

        public void UpdateShapeInStyle()
        {
            try
            {
                // Placeholders are filled before GetShapeInStyle and cleared in finally, so the
                // zero-width spaces are removed even when building or setting the new shape fails.
                // Any exception is swallowed here.
                FillEmptyPlaceholders(true);
                Shape newShape = GetShapeInStyle();
                SetShape(newShape);
            }
            catch
            { }
            finally
            {
                FillEmptyPlaceholders(false);
            }
        }

        public void FillEmptyPlaceholders(bool fill)
        {
            // Acts only when the table shape is itself a placeholder and does nothing for other
            // shapes. fill true writes a zero-width space into each empty text placeholder on the
            // same slide whose contained type is an autoshape. fill false clears each text
            // placeholder whose whole text is exactly that character, so text a user typed stays
            // as it is.
            if (Shape.Type == MsoShapeType.msoPlaceholder)
            {
                Slide slide = null;
                Shapes shapes = null;
                Placeholders placeholders = null;
                try
                {

                    // Shape.Parent is taken as the Slide, and the placeholders are reached through
                    // that slide's Shapes collection.
                    slide = Shape.Parent;
                    shapes = slide.Shapes;
                    placeholders = shapes.Placeholders;
                    foreach (Shape placeholder in placeholders)
                    {
                        if (placeholder.HasTextFrame == MsoTriState.msoTrue)
                        {
                            TextFrame2 textFrame2 = placeholder.TextFrame2;
                            TextRange2 textRange2 = textFrame2.TextRange;
                            if (fill)
                            {
                                PlaceholderFormat placeholderFormat = placeholder.PlaceholderFormat;
                                // Only autoshape placeholders without text are filled, so
                                // placeholders holding other content types, or any existing text,
                                // are not changed.
                                if (placeholderFormat.ContainedType == MsoShapeType.msoAutoShape && textFrame2.HasText == MsoTriState.msoFalse)
                                {
                                    textRange2.Text = "\u200B";
                                }
                                Marshal.ReleaseComObject((object)placeholderFormat);
                            }
                            else
                            {
                                // HasText is checked before the text is compared as a whole, so a
                                // placeholder holding the zero-width space plus other text is not
                                // cleared.
                                if (textFrame2.HasText == MsoTriState.msoTrue && textRange2.Text == "\u200B")
                                {
                                    textRange2.Text = "";
                                }
                            }
                            // The text range and text frame are released for each placeholder
                            // before moving on, and the placeholder itself right after.
                            Marshal.ReleaseComObject((object)textRange2);
                            Marshal.ReleaseComObject((object)textFrame2);
                        }
                        Marshal.ReleaseComObject((object)placeholder);
                    }
                }
                catch
                { }
                finally
                {
                    if (placeholders != null)
                    {
                        Marshal.ReleaseComObject((object)placeholders);
                    }
                    if(slide != null)
                    {
                        Marshal.ReleaseComObject((object)slide);
                    }
                    if (shapes != null)
                    {
                        Marshal.ReleaseComObject((object)shapes);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new table shape with the same row and column counts as Shape, copies the six
        /// style flags and the cell contents into it, and returns it. Shape itself is not replaced;
        /// UpdateShapeInStyle passes the result to SetShape. Row heights and column widths are
        /// captured up front and reapplied in a second pass after all content is in place, and the
        /// outer height and width are set last.
        /// </summary>
        private Shape GetShapeInStyle()
        {
            float height = Shape.Height;
            float width = Shape.Width;
            List<float> widths = new List<float>();
            List<float> heights = new List<float>();
            Table table = null;
            Columns columns = null;
            Rows rows = null;
            Shape newShape = null;
            Table newTable = null;
            try
            {
                table = Shape.Table;
                columns = table.Columns;
                rows = table.Rows;
                // Heights and widths are stored in index order, so heights[i - 1] and widths[i -
                // 1] line up with the 1-based rows and columns of the new table.
                for (int i = 1; i <= rows.Count; i++)
                {
                    Row row = rows[i];
                    heights.Add(row.Height);
                    Marshal.ReleaseComObject((object)row);
                }
                for (int i = 1; i <= columns.Count; i++)
                {
                    Column column = columns[i];
                    widths.Add(column.Width);
                    Marshal.ReleaseComObject((object)column);
                }

                newShape = GetNewShape(rows.Count, columns.Count, Shape);
                newTable = newShape.Table;
                // Header row, total row, first column, last column and both banding flags are
                // copied, so the new table's style treats the same rows and columns specially.
                newTable.FirstRow = table.FirstRow;
                newTable.LastRow = table.LastRow;
                newTable.FirstCol = table.FirstCol;
                newTable.LastCol = table.LastCol;
                newTable.HorizBanding = table.HorizBanding;
                newTable.VertBanding = table.VertBanding;
                for (int m = 1; m <= columns.Count; m++)
                {
                    for (int n = 1; n <= rows.Count; n++)
                    {
                        Cell newCell = null;
                        Shape newCellShape = null;
                        Cell cell = null;
                        Shape cellShape = null;

                        try
                        {
                            newCell = newTable.Cell(n, m);
                            newCellShape = newCell.Shape;
                            cell = table.Cell(n, m);
                            cellShape = cell.Shape;
                            // Font and alignment are read from the old cell before the branch, and
                            // only the SollCellUpdate branch uses them.
                            FontStyle style = GetCellFont(cell);
                            MsoParagraphAlignment alignment = GetCellAlignment(cell);

                            // For cells accepted by SollCellUpdate only the text, font size and
                            // alignment carry over, so fill and other formatting come from the new
                            // table's style. All other cells are copied whole by SetCell.
                            if (SollCellUpdate(n, m))
                            {
                                SetCellTextNoFormat(newCellShape, cellShape);
                                SetCellFontSize(newCell, style.Size);
                                SetCellAlignment(newCell, alignment);
                            }
                            else
                            {
                                SetCell(newCellShape, cellShape);
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            // The four per-cell references are released in finally, so a failing
                            // cell neither leaks them nor stops the loop.
                            if (cellShape != null) Marshal.ReleaseComObject((object) cellShape);
                            if (newCellShape != null) Marshal.ReleaseComObject((object) newCellShape);
                            if (cell != null) Marshal.ReleaseComObject((object) cell);
                            if (newCell != null) Marshal.ReleaseComObject((object) newCell);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Errors in the copying pass are logged, and the method still goes on to the
                // sizing pass with whatever newShape holds.
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (rows != null)
                    Marshal.ReleaseComObject((object)rows);
                if (columns != null)
                    Marshal.ReleaseComObject((object)columns);
                if (table != null)
                    Marshal.ReleaseComObject((object)table);
                if (newTable != null)
                    Marshal.ReleaseComObject((object)newTable);
            }
            
            try
            {
             
                // The second pass takes new references to the new table and its collections. The
                // variables released in the first finally are reused, and the finally below
                // releases them again.
                newTable = newShape.Table;
                columns = newTable.Columns;
                rows = newTable.Rows;
                for (int i = 1; i <= rows.Count; i++)
                {
                    Row row = null;
                    try
                    {
                        row = rows[i];
                        // A failure on one row is swallowed, so the remaining rows still get their
                        // saved heights.
                        row.Height = heights[i - 1];
                    }
                    catch
                    {
                    }
                    finally
                    {
                        if (row != null) Marshal.ReleaseComObject((object) row);
                    }

                }
                // This loop has no catch of its own. A failure on one column stops the remaining
                // widths and is logged by the outer catch.
                for (int i = 1; i <= columns.Count; i++)
                {
                    Column column = null;
                    try
                    {
                        column = columns[i];
                        column.Width = widths[i - 1];
                    }
                    finally
                    {
                        if (column != null) Marshal.ReleaseComObject((object) column);
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (rows != null)
                    Marshal.ReleaseComObject((object)rows);
                if (columns != null)
                    Marshal.ReleaseComObject((object)columns);
                if (newTable != null)
                    Marshal.ReleaseComObject((object)newTable);
            }

            // The outer height and width are written after the per-row and per-column sizes, so
            // the saved outer size is the last one applied.
            newShape.Height = height;
            newShape.Width = width;

            return newShape;
        }

        /// <summary>
        /// Does the same setup as GetShapeInStyle but copies no cell content and no sizes. The
        /// result has matching row and column counts and style flags with untouched cells. When
        /// GetNewShape or a flag copy throws, the error is logged and newShape is returned as it
        /// stands, which is null if creation failed.
        /// </summary>
        private Shape GetEmptyShapeInStyle()
        {
            Table table = null;
            Columns columns = null;
            Rows rows = null;
            Shape newShape = null;
            Table newTable = null;

            try
            {
                table = Shape.Table;
                columns = table.Columns;
                rows = table.Rows;

                newShape = GetNewShape(rows.Count, columns.Count, Shape);
                newTable = newShape.Table;
                newTable.FirstRow = table.FirstRow;
                newTable.LastRow = table.LastRow;
                newTable.FirstCol = table.FirstCol;
                newTable.LastCol = table.LastCol;
                newTable.HorizBanding = table.HorizBanding;
                newTable.VertBanding = table.VertBanding;
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (rows != null)
                    Marshal.ReleaseComObject((object) rows);
                if (columns != null)
                    Marshal.ReleaseComObject((object) columns);
                if (table != null)
                    Marshal.ReleaseComObject((object) table);
                if (newTable != null)
                    Marshal.ReleaseComObject((object) newTable);
            }

            return newShape;
        }

        /// <summary>
        /// Update the table with an updated excel-layout
        /// </summary>
        public void UpdateTableOptions()
        {
            // The wait cursor is shown while UpdateXml(false) runs. The selection then moves to
            // cell (1,1) with Selecting raised. ClearColorStandard runs after that, and
            // PowerPointHelpers.UndoFix runs last.
            Cursor.Current = Cursors.WaitCursor;

            UpdateXml(false);

            List<int> cs = new List<int> { 1 };
            List<int> rs = new List<int> { 1 };

            Selecting = true;
            SelectColumns(cs, rs);
            Selecting = false;

            ClearColorStandard();

            Cursor.Current = Cursors.Default;

            PowerPointHelpers.UndoFix();
        }

        /// <summary>
        /// Creates a new table shape with the same dimensions as the given shape and copies its
        /// style flags and cell contents. Row heights, column widths and the outer size are not
        /// restored here. With all false, cells accepted by SollCellUpdate get only their text, so
        /// their formatting comes from the style. With all true, every cell is copied whole by
        /// SetCell. Sort calls it with all false when the table has highlights or special fills.
        /// </summary>
        private Shape GetShapeDuplicate(Shape shape, bool all = false)
        {
            Table table = null;
            Columns columns = null;
            Rows rows = null;
            Shape newShape = null;
            Table newTable = null;

            try
            {
                table = shape.Table;
                columns = table.Columns;
                rows = table.Rows;

                newShape = GetNewShape(rows.Count, columns.Count, shape);
                newTable = newShape.Table;
                newTable.FirstRow = table.FirstRow;
                newTable.LastRow = table.LastRow;
                newTable.FirstCol = table.FirstCol;
                newTable.LastCol = table.LastCol;
                newTable.HorizBanding = table.HorizBanding;
                newTable.VertBanding = table.VertBanding;
                // Columns form the outer loop and rows the inner one, while Cell(n, m) takes the
                // row first and the column second.
                for (int m = 1; m <= columns.Count; m++)
                {
                    for (int n = 1; n <= rows.Count; n++)
                    {
                        Cell newCell = null;
                        Shape newCellShape = null;
                        Cell cell = null;
                        Shape cellShape = null;

                        try
                        {
                            newCell = newTable.Cell(n, m);
                            newCellShape = newCell.Shape;
                            cell = table.Cell(n, m);
                            cellShape = cell.Shape;
                            if (SollCellUpdate(n, m) && !all)
                            {
                                SetCellTextNoFormat(newCellShape, cellShape);
                            }
                            else
                            {
                                SetCell(newCellShape, cellShape);
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            if (cellShape != null) Marshal.ReleaseComObject((object) cellShape);
                            if (newCellShape != null) Marshal.ReleaseComObject((object) newCellShape);
                            if (cell != null) Marshal.ReleaseComObject((object) cell);
                            if (newCell != null) Marshal.ReleaseComObject((object) newCell);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                // Each reference is released if it was obtained, in the finally, whether or not
                // the copy succeeded.
                if (newTable != null)
                    Marshal.ReleaseComObject((object)newTable);
                if (rows != null)
                    Marshal.ReleaseComObject((object)rows);
                if (columns != null)
                    Marshal.ReleaseComObject((object)columns);
                if (table != null)
                    Marshal.ReleaseComObject((object)table);
            }

            return newShape;

        }

        /// <summary>
        /// Sort this table-element by output-table-columns (which depend on this element).
        /// </summary>
        /// <param name="sortColumnItems">List of SortColumnItems, which are the output-table-columns to sort by</param>
        /// <param name="csSel">Only used it option=selected! Selected columns of the table-element, to be sorted / displaced.</param>
        /// <param name="option">selected or all sheets</param>
        /// <param name="decimalSeparator">the current decimal separator</param>
        public void Sort(List<SortColumnIdent> sortColumnItems, List<int> csSel, SortOption option, string decimalSeparator, int headings, int signaturs)
        {
            // The error counters are reset for this sort and reported by ShowWarning at the very
            // end.
            gradientErrors = 0;
            textureErrors = 0;
            pictureErrors = 0;

            // get hyperlinks for sorting
            GetHyperlinksIdentity();

            // get sel rows for sorting
            List<int> rsSel = GetSelectedRows();

            // get column numbers to sort by
            List<int> cs = GetSortColumnNumbers(sortColumnItems);
            // When no sort column resolves, the method returns before Updating is raised or any
            // table object is taken.
            if (cs.Count == 0)
                return;

            // This runs before the row range is known, ahead of the reordering of
            // cellsColorNoStandard and the other no-standard collections further down.
            GetCellsNoStandard(true);

            // Updating stays true until after the finally block and is reset on both the sorting
            // and the warning paths.
            Updating = true;

            bool styleNone = IsStyleNone();

            // save properties
            float height = Shape.Height;
            float width = Shape.Width;
            List<float> widths = new List<float>();
            List<float> heights = new List<float>();
            List<int> indexDisplace = new List<int>();

            Table table = null;
            TableStyle style = null;
            Columns columns = null;
            Rows rows = null;
            bool sorted = false;

            try
            {

                Microsoft.Office.Interop.PowerPoint.Shape shape = Shape;
                // Placeholders are filled here and cleared in the finally block. The warning
                // branches clear them earlier, before the message is shown.
                FillEmptyPlaceholders(true);

                // get table
                table = shape.Table;

                // get style
                style = table.Style;

                // get columns 
                columns = table.Columns;

                // get rows 
                rows = table.Rows;

                // reset minimum row of sort 
                int minRow = 1;

                // reset maximum row of sort 
                int maxRow = rows.Count;

                // save properties of shape
                for (int i = 1; i <= rows.Count; i++)
                {
                    Row row = rows[i];
                    heights.Add(row.Height);
                    Marshal.ReleaseComObject((object)row);
                }
                for (int i = 1; i <= columns.Count; i++)
                {
                    Column column = columns[i];
                    widths.Add(column.Width);
                    Marshal.ReleaseComObject((object)column);
                }

                // check topRow for sorting
                int topRow;
                // topRow is the first row allowed to move. With a header row and styleNone only
                // row 1 is fixed, giving topRow 2. Otherwise Table.TopRows rows are fixed, so
                // TopRows 2 gives topRow 3.
                if (table.FirstRow)
                {
                    topRow = styleNone ? 2 : Table.TopRows + 1;
                }
                else
                {
                    topRow = 1;
                }

                // check bottomRow for sorting
                int bottomRow;
                // bottomRow is the last row allowed to move. Example: 10 rows, a total row and
                // Table.BottomRows 2 without styleNone gives bottomRow 8.
                if (table.LastRow)
                {
                    bottomRow = styleNone ? rows.Count - 1 : rows.Count - Table.BottomRows;
                }
                else
                {
                    bottomRow = rows.Count;
                }

                // check all rows selected?
                bool selectAll = rsSel.Count == 1 || rsSel.Count == rows.Count;
                // A selection of one row or of every row counts as the whole table. headings and
                // signaturs then shrink the range from the outside. With styleNone they count rows
                // directly; otherwise, once they are above zero, Table.TopRows and
                // Table.BottomRows are used. Example: 10 rows, styleNone, headings 1, signaturs 2
                // sorts rows 2 to 8.
                if (selectAll)
                {
                    // reset minimum row of sort 
                    if (headings > 0)
                    {
                        minRow = styleNone ? headings + 1 : Table.TopRows + 1;
                    }

                    // reset maximum row of sort 
                    if (signaturs > 0)
                    {
                        maxRow = styleNone ? rows.Count - signaturs : rows.Count - Table.BottomRows;
                    }
                }
                else
                {
                    // For a partial selection the first and last entries of rsSel are taken as the
                    // bounds, and headings and signaturs are trimmed from inside them. Example:
                    // rows 3 to 7 with headings 1 and signaturs 0 sorts rows 4 to 7.
                    minRow = rsSel[0] + headings;
                    maxRow = rsSel[rsSel.Count - 1] - signaturs;
                }

                bool show = true;
                if (!selectAll)
                {
                    // Only a partial selection is checked. Without styleNone, the first selected
                    // row itself must not lie above topRow; with styleNone, the trimmed minRow is
                    // compared instead. The bottom check follows the same pattern. On a violation,
                    // show becomes false and nothing is moved, resized, relinked or reselected.
                    if ((!styleNone && rsSel[0] < topRow) || (styleNone && minRow < topRow))
                    {
                        FillEmptyPlaceholders(false);
                        UiHelpers.ShowWarning(resources.GetString("TableHeaderRowNoMoved_Warning"),
                            FormLocation.NearCursor);
                        show = false;
                    }
                    else if ((!styleNone && rsSel[rsSel.Count - 1] > bottomRow) || (styleNone && maxRow > bottomRow))
                    {
                        FillEmptyPlaceholders(false);
                        UiHelpers.ShowWarning(resources.GetString("TableTotalRowNoMoved_Warning"), FormLocation.NearCursor);
                        show = false;
                    }
                }

                // if soll do sorting of rows
                if (show)
                {
                    bool firstRow = table.FirstRow;
                    bool lastRow = table.LastRow;
                    bool horizBanding = table.HorizBanding;
                    List<int> rsSort = new List<int>();
                    // '\0' joins the texts of several sort columns into one dictionary value, and
                    // Split separates them again. Part k of each value is therefore the text from
                    // the k-th sort column.
                    char splitChar = '\0';

                    // get sort order
                    List<bool> orders = GetSortColumOrders(sortColumnItems);

                    // get insert column numbers
                    UpdateRows = selectAll ? GetAllRows() : rsSel;

                    // get columns to insert
                    UpdateColumns = option == SortOption.All ? GetAllColumns() : csSel;

                    // columns to search cells for color std
                    UpdateColumnsNoStandard = new List<int>();
                    // UpdateColumnsNoStandard and UpdateRowsNoStandard get their own copies of the
                    // entries instead of sharing the UpdateColumns and UpdateRows lists.
                    foreach (int row in UpdateColumns)
                    {
                        UpdateColumnsNoStandard.Add(row);
                    }

                    // rows to search cells for color std
                    UpdateRowsNoStandard = new List<int>();
                    foreach (int row in UpdateRows)
                    {
                        UpdateRowsNoStandard.Add(row);
                    }

                    // sorting the rows begins

                    // generate a dictionary of all cell-entries
                    Dictionary<int, string> dictionary = new Dictionary<int, string>();
                    // init marks the first sort column, which adds one entry per row keyed by its
                    // row number; later columns append to those entries. The counter l takes one
                    // text per row of rsSort in row order. Example: sort columns 2 and 5 with
                    // texts b and 7 in row 4 give dictionary[4] = b, the separator, then 7.
                    bool init = true;

                    for (int n = minRow; n <= maxRow; n++)
                    {
                        rsSort.Add(n);
                    }

                    foreach (int col in cs)
                    {
                        // get all texts in this column
                        List<string> list = GetColumnTexts(col, rsSort);

                        // go through all texts in this column
                        int l = minRow;
                        foreach (string text in list)
                        {
                            // at init value set
                            if (init)
                            {
                                dictionary.Add(l, text);
                            }
                            // @appending    
                            else
                            {
                                dictionary[l] = dictionary[l] + splitChar + text;
                            }
                            l++;
                        }
                        init = false;
                    }

                    IOrderedEnumerable<KeyValuePair<int, string>> sorted1;
                    // orders[k] true means ascending for sort column k. The first sort column is
                    // the primary key, and later ones break ties in order, all compared with a
                    // TableComparer built from decimalSeparator.
                    TableComparer comp = new TableComparer(decimalSeparator);

                    // set first key of sorting
                    sorted1 = orders[0]
                        ? dictionary.OrderBy(d => d.Value.Split(splitChar)[0], comp)
                        : dictionary.OrderByDescending(d => d.Value.Split(splitChar)[0], comp);

                    // set any other keys of sorting
                    for (int r = 1; r < cs.Count; r++)
                    {
                        // index copies r because the key lambdas run later, inside ToDictionary.
                        // Capturing r itself would make every key read its final value cs.Count
                        // and index past the end of the split array.
                        int index = r;
                        sorted1 = orders[r]
                            ? sorted1.ThenBy(d => d.Value.Split(splitChar)[index], comp)
                            : sorted1.ThenByDescending(d => d.Value.Split(splitChar)[index], comp);
                    }

                    // get sorted dictionary
                    Dictionary<int, string> sortedDictionary = sorted1.ToDictionary(i => i.Key, i => i.Value);
                    // rsSort now lists the original row numbers in their new order: position k
                    // holds the row that will end up at minRow + k. Example: rows 2 to 4 with
                    // texts b, c and a sorted ascending give rsSort 4, 2, 3.
                    rsSort = sortedDictionary.Keys.ToList<int>();

                    // marking rows to displace 
                    foreach (int index in sortedDictionary.Keys)
                    {
                        // indexDisplace keeps the same order and is used after the shape is
                        // replaced to move row heights along with their rows.
                        indexDisplace.Add(index);
                    }

                    // special nostandard cell-props to sort
                    ResetNoStandardProp(ref cellsColorNoStandard, rsSort, minRow);
                    // Together with the call above and ResetHyperlinks below, each no-standard
                    // collection is remapped with the same rsSort and minRow, so those cell
                    // properties follow their rows.
                    ResetNoStandardPoints(ref cellsGradientNoStandard, rsSort, minRow);
                    ResetNoStandardPoints(ref cellsTextureNoStandard, rsSort, minRow);
                    ResetNoStandardPoints(ref cellsPatternNoStandard, rsSort, minRow);
                    ResetNoStandardPoints(ref cellsPictureNoStandard, rsSort, minRow);

                    // special hyperlinks to sort
                    ResetHyperlinks(ref hyperlinksIdentity, rsSort, minRow);

                    // has this table highlights or picture fillings in cells?
                    bool highlight = IsHighlightOrSpecialFill(table);

                    // release
                    if (rows != null)
                    {
                        // Table, Rows and Columns are released and set to null before the shape is
                        // copied and replaced, so the finally block does not release them a second
                        // time.
                        Marshal.ReleaseComObject((object)rows);
                        rows = null;
                    }
                    if (columns != null)
                    {
                        Marshal.ReleaseComObject((object)columns);
                        columns = null;
                    }
                    if (table != null)
                    {
                        Marshal.ReleaseComObject((object)table);
                        table = null;
                    }

                    // get position
                    float left = Shape.Left;
                    float top = Shape.Top;

                    ShapeRange duplicateRange = null;
                    try
                    {
                        Shape shapeCopy;
                        // With highlights or special fills the copy is rebuilt cell by cell by
                        // GetShapeDuplicate. Otherwise Shape.Duplicate makes a full copy and its
                        // z-order position is set back to the original's.
                        if (highlight)
                        {
                            shapeCopy = GetShapeDuplicate(Shape);
                        }
                        else
                        {
                            // save zodrder and duplicate original
                            int zOrderPos = Shape.ZOrderPosition;
                            duplicateRange = Shape.Duplicate();
                            // ShapeRange indexing is 1-based, so [1] is the single duplicated
                            // shape.
                            shapeCopy = duplicateRange[1];
                            PowerPointHelpers.SetZOrderPosition(shapeCopy, zOrderPos);
                        }

                        // move into the right row and column order
                        if (option == SortOption.Selected)
                        {
                            // only selected columns are sorted and displaced

                            foreach (int col in csSel)
                            {
                                // get all cells in column
                                List<Shape> cells = GetColumnCells(col, GetAllRows());

                                // get sel sort cells in column
                                List<Shape> colCells = GetColumnCells(col, rsSort);

                                // add unsel cells at beginning of list
                                for (int i = minRow - 1; i >= 1; i--)
                                {
                                    // Rows above minRow are inserted at the front from the bottom
                                    // up, so the repeated Insert(0, ...) calls end with rows 1 to
                                    // minRow - 1 in ascending order. Example: 6 rows, minRow 2,
                                    // maxRow 4 gives row 1, the three sorted rows, then rows 5 and
                                    // 6.
                                    colCells.Insert(0, cells[i - 1]);
                                }

                                // add unsel cells at end of list
                                for (int i = maxRow + 1; i <= cells.Count; i++)
                                {
                                    // cells is 0-based, so cells[i - 1] is table row i.
                                    colCells.Add(cells[i - 1]);
                                }

                                // The cells are gathered without a shape argument and written into
                                // shapeCopy, so the copy receives the new order while Shape keeps
                                // its old one.
                                SetColumnCells(shapeCopy, col, colCells);
                            }
                        }
                        else
                        {
                            // complete rows are sorted and displaced

                            int incr = 0;
                            // Whole rows are written to consecutive positions starting at minRow.
                            // Example: rsSort 4, 2, 3 with minRow 2 writes old row 4 to row 2, old
                            // row 2 to row 3 and old row 3 to row 4.
                            foreach (int row in rsSort)
                            {
                                // get all cells in row
                                List<Shape> cells = GetRowCells(row, GetAllColumns());

                                // set row
                                SetRowCells(shapeCopy, minRow + incr, cells);
                                incr++;
                            }
                        }

                        // set shape
                        string name = Shape.Name;
                        // SetShape replaces Shape with the copy. The name is read before and
                        // written back afterwards, and left and top are restored from the values
                        // saved before copying.
                        SetShape(shapeCopy);
                        Shape.Name = name;
                        Shape.Left = left;
                        Shape.Top = top;
                    }
                    catch (Exception ex)
                    {
                        // A failure while copying or replacing is logged, and execution continues
                        // with the sizing steps on whatever Shape now is.
                        UiHelpers.LogError(ex);
                    }
                    finally
                    {
                        if (duplicateRange != null)
                        {
                            Marshal.ReleaseComObject((object)duplicateRange);
                            duplicateRange = null;
                        }
                    }


                    // UpdateTable is called only when horizontal banding is on.
                    if (horizBanding)
                    {
                        UpdateTable();
                    }

                    // set old properties
                    table = Shape.Table;
                    // The table objects are taken again from the replaced Shape, reusing the
                    // variables so the outer finally releases them.
                    rows = table.Rows;
                    columns = table.Columns;
                    for (int i = 1; i <= rows.Count; i++)
                    {
                        Row row = null;
                        try
                        {
                            row = rows[i];
                            // indexDisplace holds the rows minRow to maxRow in sorted order, so
                            // Contains(i) is true for exactly that range. There, row i takes the
                            // height of the original row now placed at it. Example: minRow 2 and
                            // indexDisplace 4, 2, 3 give row 2 the value heights[3], the old
                            // height of row 4.
                            if (indexDisplace.Contains(i))
                            {
                                // restore old height - with sorting
                                row.Height = heights[indexDisplace[i - minRow] - 1];
                            }
                            else
                            {
                                // restore old height - without sorting
                                row.Height = heights[i - 1];
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            if (row != null) Marshal.ReleaseComObject((object)row);
                        }

                    }
                    // Column widths do not depend on the row order and are restored position by
                    // position.
                    for (int i = 1; i <= columns.Count; i++)
                    {
                        Column column = null;
                        try
                        {
                            column = columns[i];
                            column.Width = widths[i - 1];
                        }
                        catch
                        {
                        }
                        finally
                        {
                            if (column != null) Marshal.ReleaseComObject((object)column);
                        }

                    }

                    // update hyperlinks
                    SetHyperlinks();

                    // markings
                    Shape.Height = height;
                    Shape.Width = width;
                    // For a whole-table sort the selected columns are selected again without rows;
                    // for a partial sort the same rows are selected again as well.
                    if (selectAll)
                    {
                        SelectColumns(csSel, null);
                    }
                    else
                    {
                        SelectColumns(csSel, rsSel);
                    }
                    // sorted is set only when the whole sorting branch ran, which limits UndoFix
                    // in the finally to completed sorts.
                    sorted = true;
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                // Clearing the placeholders here is harmless after an early warning has already
                // cleared them, because clearing only removes text that is exactly the zero-width
                // space.
                FillEmptyPlaceholders(false);
                if (rows != null)
                    Marshal.ReleaseComObject((object)rows);
                if (columns != null)
                    Marshal.ReleaseComObject((object)columns);
                if (table != null)
                    Marshal.ReleaseComObject((object)table);
                if (style != null)
                    Marshal.ReleaseComObject((object)style);
                // UndoFix runs only after a completed sort, not after a warning or an early
                // failure.
                if (sorted)
                    PowerPointHelpers.UndoFix();
            }
            // Updating is reset after the finally block, so it is false again before the warning
            // about gradient, texture and picture errors is shown.
            Updating = false;

            // show warning
            ShowWarning(gradientErrors, textureErrors, pictureErrors);

        }

        #endregion
    }
}
