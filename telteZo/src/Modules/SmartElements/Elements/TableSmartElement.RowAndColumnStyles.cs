/*
 * Applies layout-defined XML styles and borders to the cells of a PowerPoint table shape through
 * COM interop. Each method covers one region: alternating cells inside a range, a block of top
 * rows, a block of bottom rows, or a block of left columns. Cell fills and fonts go through
 * FormatCell, SetCellInStyle or FormatHelpers.FormatElement, gated by SollCellUpdate, and
 * onlyBorders skips that step so only lines are redrawn. Border styles come from Layout as
 * XmlElements and are drawn with FormatLine or cleared with RemoveCellBorder(s). Every COM object
 * taken from the table is released in a finally block, and exceptions are swallowed per cell and
 * per method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using telteZo.Helpers;
using Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.SmartElements.Elements
{
    public partial class TableSmartElement : SmartElement
    {
        #region Methods
        /// <summary>
        /// Styles every second cell in both directions inside the range firstCol..lastCol by
        /// firstRow..lastRow, using Layout.DoubleBandedCell for the cell format and
        /// Layout.DoubleBandedCellBorders for individual sides. When onlyBorders is true, only the
        /// border sides are written. A failure on one cell is swallowed and the loop moves on to
        /// the next cell. A failure outside the cell loop ends the method silently.
        /// </summary>
        private void SetDoubleBandedCells(bool onlyBorders = false)
        {
            Table tableShape = null;

            try
            {
                tableShape = Shape.Table;

                // The border map is keyed by side, and only the sides present in it are touched on
                // each cell. Absent sides keep whatever the cell already had.
                Dictionary<BorderType, XmlElement> borders = Layout.DoubleBandedCellBorders;
                XmlElement style = Layout.DoubleBandedCell;

                // With neither a cell style nor any border side, nothing in the loop could change,
                // so the table is left untouched.
                if (style == null && (borders == null || borders.Count == 0))
                {
                    return;
                }

                // Both loops step by 2 from the first index. For example, firstCol = 1 and lastCol
                // = 6 visit columns 1, 3 and 5, and the same pattern applies to rows. The
                // intermediate cells are left to other styling.
                for (int i = firstCol; i <= lastCol; i += 2)
                {
                    for (int j = firstRow; j <= lastRow; j += 2)
                    {
                        // Unlike the row and column methods, this check skips the cell entirely,
                        // borders included, not just its fill and font.
                        if (!SollCellUpdate(j, i))
                        {
                            continue;
                        }

                        Cell cell = null;
                        Borders cBorders = null;

                        try
                        {
                            cell = tableShape.Cell(j, i);
                            cBorders = cell.Borders;

                            // The cell's own Shape is fetched only for this call and released
                            // right after, because each COM property access hands back a new
                            // reference.
                            if (style != null && !onlyBorders)
                            {
                                Shape shapeCell = cell.Shape;
                                FormatHelpers.FormatElement(shapeCell, style, null);
                                Marshal.ReleaseComObject(shapeCell);
                            }

                            // Each side is formatted and its LineFormat released before the next
                            // side is read, so at most one LineFormat is held at a time.
                            if (borders.Count > 0)
                            {
                                LineFormat lineFormat = null;
                                if (borders.ContainsKey(BorderType.Left))
                                {
                                    lineFormat = cBorders[PpBorderType.ppBorderLeft];
                                    FormatLine(lineFormat, borders[BorderType.Left]);
                                    Marshal.ReleaseComObject(lineFormat);
                                }

                                if (borders.ContainsKey(BorderType.Right))
                                {
                                    lineFormat = cBorders[PpBorderType.ppBorderRight];
                                    FormatLine(lineFormat, borders[BorderType.Right]);
                                    Marshal.ReleaseComObject(lineFormat);
                                }

                                if (borders.ContainsKey(BorderType.Top))
                                {
                                    lineFormat = cBorders[PpBorderType.ppBorderTop];
                                    FormatLine(lineFormat, borders[BorderType.Top]);
                                    Marshal.ReleaseComObject(lineFormat);
                                }

                                if (borders.ContainsKey(BorderType.Bottom))
                                {
                                    lineFormat = cBorders[PpBorderType.ppBorderBottom];
                                    FormatLine(lineFormat, borders[BorderType.Bottom]);
                                    Marshal.ReleaseComObject(lineFormat);
                                }
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            // Borders is released before the Cell it came from, on success and on
                            // a swallowed failure alike.
                            if (cBorders != null) Marshal.ReleaseComObject(cBorders);
                            if (cell != null) Marshal.ReleaseComObject(cell);
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // The Table reference was taken from Shape.Table at the start and is released even
                // when the loop was aborted by an exception.
                if (tableShape != null) Marshal.ReleaseComObject(tableShape);
            }
        }

        /// <summary>
        /// Styles the first count rows of the table from Layout.TopRows, one layout element per
        /// row. When count exceeds the number of layout rows, the last layout row is reused for the
        /// rest. For each row, the columns covered by left and right edge styles are done first,
        /// and then the middle columns are done. After that, the separators of the left and right
        /// column blocks are drawn again on that row. onlyBorders skips the fill and font step but
        /// keeps every border step.
        /// </summary>
        private void SetTopRows(int count, bool onlyBorders = false)
        {
            Table tableShape = null;
            Columns columns = null;
            Rows rows = null;

            try
            {
                tableShape = Shape.Table;
                columns = tableShape.Columns;
                rows = tableShape.Rows;

                // TopRow and the three border variables are declared outside the row loop and are
                // only reassigned when a layout row exists. Rows past the end of Layout.TopRows
                // therefore inherit the values of the last layout row.
                XmlElement TopRow = null;

                XmlElement border = null;
                XmlElement borderInnerHorizontal = null;
                XmlElement borderInnerVertical = null;

                // The edge-style lists also live across rows. They are replaced only when a layout
                // row has a positive index with a non-empty TopRowsEdge entry, and otherwise the
                // previous row's lists stay in effect.
                List<XmlElement> LastTopColumnRowStyle = new List<XmlElement>();
                List<XmlElement> LastLeftColumnRowStyle = new List<XmlElement>();
                List<XmlElement> LastRightColumnRowStyle = new List<XmlElement>();

                for (int r = 1; r <= count; r++)
                {
                    // A null Layout.TopRows leaves TopRow null. Every cell then takes the
                    // SetCellInStyle path, and its inner borders are cleared.
                    if (Layout.TopRows != null)
                    {
                        if (r <= Layout.TopRows.Count)
                        {
                            TopRow = Layout.TopRows[r - 1];

                            border = Layout.GetTopRowBorder(TopRow, BorderType.Bord);
                            borderInnerHorizontal = Layout.GetTopRowBorder(TopRow, BorderType.InnerHorizontal);
                            borderInnerVertical = Layout.GetTopRowBorder(TopRow, BorderType.InnerVertical);

                            // A missing or unparsable index attribute parses to 0, which means
                            // this row has no per-column edge variants.
                            int idx = FileHelpers.ParseInt(TopRow.GetAttribute("index"), 0);
                            if (idx > 0)
                            {
                                LastTopColumnRowStyle = Layout.TopRowsEdge[idx];
                                if (LastTopColumnRowStyle.Count > 0)
                                {
                                    // From the edge entries for this index, those carrying a
                                    // leftcolumn attribute become the left-edge variants, and
                                    // those carrying rightcolumn become the right-edge variants.
                                    // Each list is sorted by that attribute's number, so position
                                    // 0 is the outermost column.
                                    LastLeftColumnRowStyle = (LastTopColumnRowStyle.Where(x => FileHelpers.ParseInt(x.GetAttribute("index")) == idx && x.HasAttribute("leftcolumn"))).OrderBy(x => FileHelpers.ParseInt(x.GetAttribute("leftcolumn"))).ToList();
                                    LastRightColumnRowStyle = (LastTopColumnRowStyle.Where(x => FileHelpers.ParseInt(x.GetAttribute("index")) == idx && x.HasAttribute("rightcolumn"))).OrderBy(x => FileHelpers.ParseInt(x.GetAttribute("rightcolumn"))).ToList();
                                }
                            }

                        }
                    }

                    // The left and right blocks count as edge columns only when matching edge
                    // variants exist. Otherwise their width is 0 and every column is styled with
                    // the plain row style.
                    int toLeftColumn = LastLeftColumnRowStyle.Count > 0 ? Table.LeftColumns : 0;
                    int fromRightColumn = LastRightColumnRowStyle.Count > 0 ? Table.RightColumns : 0;

                    // Builds the visiting order: edge columns first, then the middle ones. For
                    // example, with 6 columns, toLeftColumn = 1 and fromRightColumn = 2, the order
                    // is 1, 5, 6, 2, 3, 4, so the middle cells are written after the edge cells.
                    List<int> iOrders = new List<int>();
                    for (int i = 1; i <= columns.Count; i++)
                    {
                        if (i <= toLeftColumn || i > columns.Count - fromRightColumn)
                        {
                            iOrders.Add(i);
                        }
                    }

                    for (int i = 1; i <= columns.Count; i++)
                    {
                        if (i > toLeftColumn && i <= columns.Count - fromRightColumn)
                        {
                            iOrders.Add(i);
                        }
                    }

                    foreach (int i in iOrders)
                    {
                        Cell cell = null;
                        Borders cBorders = null;
                        try
                        {
                            cell = tableShape.Cell(r, i);
                            cBorders = cell.Borders;

                            if (TopRow != null)
                            {
                                // The cell style starts as the row style and is replaced by an
                                // edge variant when the column lies in the left or right block.
                                XmlElement LastTopRow = TopRow;

                                if (i <= toLeftColumn)
                                {
                                    // Left block column i takes variant i-1, and the last variant
                                    // covers any extra columns. For example, with one variant and
                                    // toLeftColumn = 2, both column 1 and column 2 use variant 0.
                                    LastTopRow = (LastLeftColumnRowStyle.Count >= i ? LastLeftColumnRowStyle[i - 1] : LastLeftColumnRowStyle[LastLeftColumnRowStyle.Count - 1]);
                                }

                                if (i > columns.Count - fromRightColumn)
                                {
                                    // Right block columns are counted from the table's right edge.
                                    // For example, with 6 columns and two variants, column 6 takes
                                    // variant 0 and column 5 takes variant 1. If fewer variants
                                    // exist than block columns, the last variant is repeated.
                                    LastTopRow = (LastRightColumnRowStyle.Count >= columns.Count - i + 1 ? LastRightColumnRowStyle[columns.Count - i] : LastRightColumnRowStyle[LastRightColumnRowStyle.Count - 1]);
                                }

                                // SollCellUpdate only gates the fill, font and alignment step
                                // here. The border steps below run for every cell in the row.
                                if (!onlyBorders && SollCellUpdate(r, i))
                                {
                                    FormatCell(cell, LastTopRow, rgbBord, styleFontBord, alignmentBord);
                                }


                                // The three border variables are overwritten with the borders of
                                // the chosen variant. They then drive this cell's lines and remain
                                // as the values seen by the next cell.
                                border = Layout.GetTopRowBorder(LastTopRow, BorderType.Bord);
                                borderInnerHorizontal = Layout.GetTopRowBorder(LastTopRow, BorderType.InnerHorizontal);
                                borderInnerVertical = Layout.GetTopRowBorder(LastTopRow, BorderType.InnerVertical);
                            }
                            else
                            {
                                // With no layout row at all, the cell falls back to the shared
                                // rgbBord, styleFontBord and alignmentBord settings.
                                if (!onlyBorders && SollCellUpdate(r, i))
                                {
                                    SetCellInStyle(cell, rgbBord, styleFontBord, alignmentBord);
                                }
                            }

                            // If any of the three border styles is missing, the cell's borders are
                            // cleared first. The steps below then redraw only the sides that have
                            // a style.
                            if (border == null || borderInnerHorizontal == null || borderInnerVertical == null)
                            {
                                RemoveCellBorders(cell, true);
                            }

                            if (borderInnerVertical != null)
                            {
                                // Column 1's left side and the last column's right side are the
                                // table's outer edge. They are never touched here, so the outer
                                // frame is kept as it was.
                                if (i != 1)
                                {
                                    LineFormat lineFormat = cBorders[PpBorderType.ppBorderLeft];
                                    FormatLine(lineFormat, borderInnerVertical);
                                    Marshal.ReleaseComObject(lineFormat);
                                }

                                if (i != columns.Count)
                                {
                                    LineFormat lineFormat = cBorders[PpBorderType.ppBorderRight];
                                    FormatLine(lineFormat, borderInnerVertical);
                                    Marshal.ReleaseComObject(lineFormat);
                                }
                            }
                            else
                            {
                                if (i != 1)
                                {
                                    RemoveCellBorder(cell, PpBorderType.ppBorderLeft);
                                }
                                if (i != columns.Count)
                                {
                                    RemoveCellBorder(cell, PpBorderType.ppBorderRight);
                                }
                            }

                            if (borderInnerHorizontal != null)
                            {
                                // Row 1's top side is the table's outer edge, so only the top
                                // sides of later rows get the inner horizontal line.
                                if (r != 1)
                                {
                                    LineFormat lineFormat = cBorders[PpBorderType.ppBorderTop];
                                    FormatLine(lineFormat, borderInnerHorizontal);
                                    Marshal.ReleaseComObject(lineFormat);
                                }

                                // The bottom of the last top row (r equal to Table.TopRows) is
                                // reserved for the separator line when a Bord border exists.
                                // Otherwise it gets the inner line like the other rows.
                                if (r != Table.TopRows || border == null)
                                {
                                    LineFormat lineFormat = cBorders[PpBorderType.ppBorderBottom];
                                    FormatLine(lineFormat, borderInnerHorizontal);
                                    Marshal.ReleaseComObject(lineFormat);
                                }
                            }
                            else
                            {
                                if (r != 1)
                                {
                                    RemoveCellBorder(cell, PpBorderType.ppBorderTop);
                                }
                                if (r != Table.TopRows || border == null)
                                {
                                    RemoveCellBorder(cell, PpBorderType.ppBorderBottom);
                                }

                            }

                            // Draws the separator under the top-row block with the Bord style.
                            // This only happens on the row whose number equals Table.TopRows, so a
                            // count different from Table.TopRows may never reach it.
                            if (r == Table.TopRows && border != null)
                            {
                                LineFormat lineFormat = cBorders[PpBorderType.ppBorderBottom];
                                FormatLine(lineFormat, border);
                                Marshal.ReleaseComObject(lineFormat);
                            }
                        }
                        catch
                        {

                        }
                        finally
                        {
                            if (cBorders != null) Marshal.ReleaseComObject(cBorders);
                            if (cell != null) Marshal.ReleaseComObject(cell);
                        }
                    }

                    // After the row's cells are done, the right side of the last left-block column
                    // is redrawn with the last left-column layout's Bord border. This keeps that
                    // vertical separator over the top rows. It also replaces border, which the
                    // next row may read.
                    if (Table.LeftColumns > 0 && Layout.LeftColumns.Count > 0)
                    {
                        int Column = Table.LeftColumns;

                        Cell cell = null;
                        Borders cBorders = null;
                        LineFormat lineFormat = null;

                        try
                        {
                            // The separator cell is column Table.LeftColumns, the rightmost column
                            // of the left block.
                            cell = tableShape.Cell(r, Column);
                            cBorders = cell.Borders;
                            XmlElement LastLeftColumn = Layout.LeftColumns[Layout.LeftColumns.Count - 1];

                            border = Layout.GetLeftColumnBorder(LastLeftColumn, BorderType.Bord);

                            lineFormat = cBorders[PpBorderType.ppBorderRight];
                            FormatLine(lineFormat, border);
                        }
                        catch { }
                        finally
                        {
                            if (lineFormat != null) Marshal.ReleaseComObject(lineFormat);
                            if (cBorders != null) Marshal.ReleaseComObject(cBorders);
                            if (cell != null) Marshal.ReleaseComObject(cell);
                        }
                    }

                    if (Table.RightColumns > 0 && Layout.RightColumns.Count > 0)
                    {
                        // The first column of the right block, for example column 5 when there are
                        // 6 columns and RightColumns is 2. Its left side carries the right block's
                        // separator.
                        int Column = columns.Count - Table.RightColumns + 1;

                        Cell cell = null;
                        Borders cBorders = null;
                        LineFormat lineFormat = null;

                        try
                        {
                            cell = tableShape.Cell(r, Column);
                            cBorders = cell.Borders;

                            XmlElement LastRightColumn = Layout.RightColumns[Layout.RightColumns.Count - 1];

                            border = Layout.GetRightColumnBorder(LastRightColumn, BorderType.Bord);

                            lineFormat = cBorders[PpBorderType.ppBorderLeft];
                            FormatLine(lineFormat, border);
                        }
                        catch { }
                        finally
                        {
                            if (lineFormat != null) Marshal.ReleaseComObject(lineFormat);
                            if (cBorders != null) Marshal.ReleaseComObject(cBorders);
                            if (cell != null) Marshal.ReleaseComObject(cell);
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Releases the collection references taken at the start, the children before the
                // Table they came from.
                if (rows != null) Marshal.ReleaseComObject(rows);
                if (columns != null) Marshal.ReleaseComObject(columns);
                if (tableShape != null) Marshal.ReleaseComObject(tableShape);
            }
        }

        /// <summary>
        /// Mirrors SetTopRows for the bottom of the table. Layout row r styles the r-th row counted
        /// upward from the last one. Table.BottomRows marks the row whose top side carries the
        /// separator from the body above. Column ordering, edge variants, reuse of the last layout
        /// row, and the redrawing of the column-block separators work exactly as they do for the
        /// top rows.
        /// </summary>
        private void SetBottomRows(int count, bool onlyBorders = false)
        {
            Table tableShape = null;
            Columns columns = null;
            Rows rows = null;

            try
            {
                tableShape = Shape.Table;
                columns = tableShape.Columns;
                rows = tableShape.Rows;

                XmlElement BottomRow = null;

                XmlElement border = null;
                XmlElement borderInnerHorizontal = null;
                XmlElement borderInnerVertical = null;

                List<XmlElement> LastBottomColumnRowStyle = new List<XmlElement>();
                List<XmlElement> LastLeftColumnRowStyle = new List<XmlElement>();
                List<XmlElement> LastRightColumnRowStyle = new List<XmlElement>();

                for (int r = 1; r <= count; r++)
                {
                    // When Layout.BottomRows is null, or has fewer entries than count, the
                    // remaining rows keep the last assigned style and borders.
                    if (Layout.BottomRows != null)
                    {
                        if (r <= Layout.BottomRows.Count)
                        {
                            BottomRow = Layout.BottomRows[r - 1];

                            border = Layout.GetBottomRowBorder(BottomRow, BorderType.Bord);
                            borderInnerHorizontal = Layout.GetBottomRowBorder(BottomRow, BorderType.InnerHorizontal);
                            borderInnerVertical = Layout.GetBottomRowBorder(BottomRow, BorderType.InnerVertical);

                            int idx = FileHelpers.ParseInt(BottomRow.GetAttribute("index"), 0);
                            if (idx > 0)
                            {
                                LastBottomColumnRowStyle = Layout.BottomRowsEdge[idx];
                                if (LastBottomColumnRowStyle.Count > 0)
                                {
                                    LastLeftColumnRowStyle = (LastBottomColumnRowStyle.Where(x => FileHelpers.ParseInt(x.GetAttribute("index")) == idx && x.HasAttribute("leftcolumn"))).OrderBy(x => FileHelpers.ParseInt(x.GetAttribute("leftcolumn"))).ToList();
                                    LastRightColumnRowStyle = (LastBottomColumnRowStyle.Where(x => FileHelpers.ParseInt(x.GetAttribute("index")) == idx && x.HasAttribute("rightcolumn"))).OrderBy(x => FileHelpers.ParseInt(x.GetAttribute("rightcolumn"))).ToList();
                                }
                            }
                        }
                    }

                    // As with the top rows, the edge blocks only count when this row has left or
                    // right variants.
                    int toLeftColumn = LastLeftColumnRowStyle.Count > 0 ? Table.LeftColumns : 0;
                    int fromRightColumn = LastRightColumnRowStyle.Count > 0 ? Table.RightColumns : 0;

                    List<int> iOrders = new List<int>();
                    for (int i = 1; i <= columns.Count; i++)
                    {
                        if (i <= toLeftColumn || i > columns.Count - fromRightColumn)
                        {
                            iOrders.Add(i);
                        }
                    }

                    for (int i = 1; i <= columns.Count; i++)
                    {
                        if (i > toLeftColumn && i <= columns.Count - fromRightColumn)
                        {
                            iOrders.Add(i);
                        }
                    }

                    foreach (int i in iOrders)
                    {
                        Cell cell = null;
                        Borders cBorders = null;
                        try
                        {
                            // Row r maps to table row rows.Count - r + 1. For example, with 10
                            // rows, r = 1 is row 10 and r = 2 is row 9.
                            cell = tableShape.Cell(rows.Count - r + 1, i);
                            cBorders = cell.Borders;

                            if (BottomRow != null)
                            {
                                XmlElement LastBottomRow = BottomRow;

                                if (i <= toLeftColumn)
                                {
                                    LastBottomRow = (LastLeftColumnRowStyle.Count >= i ? LastLeftColumnRowStyle[i - 1] : LastLeftColumnRowStyle[LastLeftColumnRowStyle.Count - 1]);
                                }

                                if (i > columns.Count - fromRightColumn)
                                {
                                    // Right block variants are chosen by distance from the right
                                    // edge, with the last variant repeated when they run out, as
                                    // in the top rows.
                                    LastBottomRow = (LastRightColumnRowStyle.Count >= columns.Count - i + 1 ? LastRightColumnRowStyle[columns.Count - i] : LastRightColumnRowStyle[LastRightColumnRowStyle.Count - 1]);
                                }

                                // The SollCellUpdate check uses the real table row number, not the
                                // counter r.
                                if (!onlyBorders && SollCellUpdate(rows.Count - r + 1, i))
                                {
                                    FormatCell(cell, LastBottomRow, rgbBord, styleFontBord, alignmentBord);
                                }


                                border = Layout.GetBottomRowBorder(LastBottomRow, BorderType.Bord);
                                borderInnerHorizontal = Layout.GetBottomRowBorder(LastBottomRow, BorderType.InnerHorizontal);
                                borderInnerVertical = Layout.GetBottomRowBorder(LastBottomRow, BorderType.InnerVertical);
                            }
                            else
                            {
                                if (!onlyBorders && SollCellUpdate(rows.Count - r + 1, i))
                                {
                                    SetCellInStyle(cell, rgbBord, styleFontBord, alignmentBord);
                                }
                            }

                            // Any missing border style clears all sides first, so only styled
                            // sides are redrawn below.
                            if (border == null || borderInnerHorizontal == null || borderInnerVertical == null)
                            {
                                RemoveCellBorders(cell, true);
                            }

                            if (borderInnerVertical != null)
                            {
                                if (i != 1)
                                {
                                    LineFormat lineFormat = cBorders[PpBorderType.ppBorderLeft];
                                    FormatLine(lineFormat, borderInnerVertical);
                                    Marshal.ReleaseComObject(lineFormat);
                                }

                                if (i != columns.Count)
                                {
                                    LineFormat lineFormat = cBorders[PpBorderType.ppBorderRight];
                                    FormatLine(lineFormat, borderInnerVertical);
                                    Marshal.ReleaseComObject(lineFormat);
                                }
                            }
                            else
                            {
                                if (i != 1)
                                {
                                    RemoveCellBorder(cell, PpBorderType.ppBorderLeft);
                                }
                                if (i != columns.Count)
                                {
                                    RemoveCellBorder(cell, PpBorderType.ppBorderRight);
                                }
                            }

                            if (borderInnerHorizontal != null)
                            {
                                // The top of the innermost bottom row (r equal to
                                // Table.BottomRows) is kept for the separator when Bord is
                                // defined. Other rows get the inner horizontal line on top.
                                if (r != Table.BottomRows || border == null)
                                {
                                    LineFormat lineFormat = cBorders[PpBorderType.ppBorderTop];
                                    FormatLine(lineFormat, borderInnerHorizontal);
                                    Marshal.ReleaseComObject(lineFormat);
                                }
                                // r = 1 is the table's last row, whose bottom is the outer frame,
                                // so only the rows above it get an inner bottom line.
                                if (r != 1)
                                {
                                    LineFormat lineFormat = cBorders[PpBorderType.ppBorderBottom];
                                    FormatLine(lineFormat, borderInnerHorizontal);
                                    Marshal.ReleaseComObject(lineFormat);
                                }
                            }
                            else
                            {
                                if (r != Table.BottomRows || border == null)
                                {
                                    RemoveCellBorder(cell, PpBorderType.ppBorderTop);
                                }
                                if (r != 1)
                                {
                                    RemoveCellBorder(cell, PpBorderType.ppBorderBottom);
                                }

                            }

                            // Draws the separator above the bottom block with the Bord style, on
                            // the row counted as Table.BottomRows from the bottom.
                            if (r == Table.BottomRows && border != null)
                            {
                                LineFormat lineFormat = cBorders[PpBorderType.ppBorderTop];
                                FormatLine(lineFormat, border);
                                Marshal.ReleaseComObject(lineFormat);
                            }
                        }
                        catch
                        {

                        }
                        finally
                        {
                            if (cBorders != null) Marshal.ReleaseComObject(cBorders);
                            if (cell != null) Marshal.ReleaseComObject(cell);
                        }
                    }

                    // Redraws the left block's vertical separator on this bottom row after its
                    // cells, using the last left-column layout element. The same is done for the
                    // right block below.
                    if (Table.LeftColumns > 0 && Layout.LeftColumns.Count > 0)
                    {
                        int Column = Table.LeftColumns;

                        Cell cell = null;
                        Borders cBorders = null;
                        LineFormat lineFormat = null;

                        try
                        {
                            cell = tableShape.Cell(rows.Count - r + 1, Column);
                            cBorders = cell.Borders;
                            XmlElement LastLeftColumn = Layout.LeftColumns[Layout.LeftColumns.Count - 1];

                            border = Layout.GetLeftColumnBorder(LastLeftColumn, BorderType.Bord);

                            lineFormat = cBorders[PpBorderType.ppBorderRight];
                            FormatLine(lineFormat, border);
                        }
                        catch { }
                        finally
                        {
                            if (lineFormat != null) Marshal.ReleaseComObject(lineFormat);
                            if (cBorders != null) Marshal.ReleaseComObject(cBorders);
                            if (cell != null) Marshal.ReleaseComObject(cell);
                        }
                    }

                    if (Table.RightColumns > 0 && Layout.RightColumns.Count > 0)
                    {
                        // This is the first column of the right block. Its left side receives the
                        // right block's Bord line.
                        int Column = columns.Count - Table.RightColumns + 1;

                        Cell cell = null;
                        Borders cBorders = null;
                        LineFormat lineFormat = null;

                        try
                        {
                            cell = tableShape.Cell(rows.Count - r + 1, Column);
                            cBorders = cell.Borders;

                            XmlElement LastRightColumn = Layout.RightColumns[Layout.RightColumns.Count - 1];

                            border = Layout.GetRightColumnBorder(LastRightColumn, BorderType.Bord);

                            lineFormat = cBorders[PpBorderType.ppBorderLeft];
                            FormatLine(lineFormat, border);
                        }
                        catch { }
                        finally
                        {
                            if (lineFormat != null) Marshal.ReleaseComObject(lineFormat);
                            if (cBorders != null) Marshal.ReleaseComObject(cBorders);
                            if (cell != null) Marshal.ReleaseComObject(cell);
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Releases the collections and then the table they were read from.
                if (rows != null) Marshal.ReleaseComObject(rows);
                if (columns != null) Marshal.ReleaseComObject(columns);
                if (tableShape != null) Marshal.ReleaseComObject(tableShape);
            }
        }

        /// <summary>
        /// Styles the first Table.LeftColumns columns down every row, one Layout.LeftColumns
        /// element per column. When there are more columns than layout elements, the last element
        /// is reused. Inner lines are drawn between the block's cells, and the right side of the
        /// last block column gets the Bord separator. Unlike the row methods, no edge variants or
        /// column reordering are involved.
        /// </summary>
        private void SetLeftColumns(bool onlyBorders = false)
        {
            Table tableShape = null;
            Columns columns = null;
            Rows rows = null;

            try
            {
                tableShape = Shape.Table;
                columns = tableShape.Columns;
                rows = tableShape.Rows;

                XmlElement LeftColumn = null;

                XmlElement border = null;
                XmlElement borderInnerHorizontal = null;
                XmlElement borderInnerVertical = null;

                // With Table.LeftColumns at 0 the loop does not run, and the table is left as it
                // is.
                for (int i = 1; i <= Table.LeftColumns; i++)
                {
                    if (Layout.LeftColumns != null)
                    {
                        // LeftColumn and its borders carry over to later columns when the layout
                        // defines fewer columns than Table.LeftColumns.
                        if (i <= Layout.LeftColumns.Count)
                        {
                            LeftColumn = Layout.LeftColumns[i - 1];

                            border = Layout.GetLeftColumnBorder(LeftColumn, BorderType.Bord);
                            borderInnerHorizontal = Layout.GetLeftColumnBorder(LeftColumn, BorderType.InnerHorizontal);
                            borderInnerVertical = Layout.GetLeftColumnBorder(LeftColumn, BorderType.InnerVertical);
                        }
                    }

                    for (int r = 1; r <= rows.Count; r++)
                    {
                        Cell cell = null;
                        Borders cBorders = null;
                        try
                        {
                            cell = tableShape.Cell(r, i);
                            cBorders = cell.Borders;

                            // SollCellUpdate gates only the fill and font. With no layout column
                            // the shared Bord settings are used instead.
                            if (!onlyBorders && SollCellUpdate(r, i))
                            {
                                if (LeftColumn != null)
                                {
                                    FormatCell(cell, LeftColumn, rgbBord, styleFontBord, alignmentBord);
                                }
                                else
                                {
                                    SetCellInStyle(cell, rgbBord, styleFontBord, alignmentBord);
                                }
                            }

                            // A missing border style clears every side, so the following steps
                            // only draw sides that have a style.
                            if (border == null || borderInnerHorizontal == null || borderInnerVertical == null)
                            {
                                RemoveCellBorders(cell, true);
                            }

                            if (borderInnerVertical != null)
                            {
                                if (i != 1)
                                {
                                    LineFormat lineFormat = cBorders[PpBorderType.ppBorderLeft];
                                    FormatLine(lineFormat, borderInnerVertical);
                                    Marshal.ReleaseComObject(lineFormat);
                                }

                                // The right side of the last block column is left for the
                                // separator when Bord exists. Otherwise it takes the inner
                                // vertical line like the other block columns.
                                if (i != Table.LeftColumns || border == null)
                                {
                                    LineFormat lineFormat = cBorders[PpBorderType.ppBorderRight];
                                    FormatLine(lineFormat, borderInnerVertical);
                                    Marshal.ReleaseComObject(lineFormat);
                                }
                            }
                            else
                            {
                                if (i != 1)
                                {
                                    RemoveCellBorder(cell, PpBorderType.ppBorderLeft);
                                }
                                if (i != Table.LeftColumns || border == null)
                                {
                                    RemoveCellBorder(cell, PpBorderType.ppBorderRight);
                                }

                            }

                            if (borderInnerHorizontal != null)
                            {
                                // Top of row 1 and bottom of the last row are the table's outer
                                // frame, so only the inner horizontal sides are styled or cleared.
                                if (r != 1)
                                {
                                    LineFormat lineFormat = cBorders[PpBorderType.ppBorderTop];
                                    FormatLine(lineFormat, borderInnerHorizontal);
                                    Marshal.ReleaseComObject(lineFormat);
                                }

                                if (r != rows.Count)
                                {
                                    LineFormat lineFormat = cBorders[PpBorderType.ppBorderBottom];
                                    FormatLine(lineFormat, borderInnerHorizontal);
                                    Marshal.ReleaseComObject(lineFormat);
                                }

                            }
                            else
                            {
                                if (r != 1)
                                {
                                    RemoveCellBorder(cell, PpBorderType.ppBorderTop);
                                }
                                if (r != rows.Count)
                                {
                                    RemoveCellBorder(cell, PpBorderType.ppBorderBottom);
                                }

                            }

                            // Draws the separator between the left block and the rest of the table
                            // with the Bord style, on every row of the last block column.
                            if (i == Table.LeftColumns && border != null)
                            {
                                LineFormat lineFormat = cBorders[PpBorderType.ppBorderRight];
                                FormatLine(lineFormat, border);
                                Marshal.ReleaseComObject(lineFormat);
                            }
                        }
                        catch
                        {

                        }
                        finally
                        {
                            if (cBorders != null) Marshal.ReleaseComObject(cBorders);
                            if (cell != null) Marshal.ReleaseComObject(cell);
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Releases the Rows, Columns and Table references even when the loop was aborted
                // by an exception.
                if (rows != null) Marshal.ReleaseComObject(rows);
                if (columns != null) Marshal.ReleaseComObject(columns);
                if (tableShape != null) Marshal.ReleaseComObject(tableShape);
            }
        }
        #endregion

    }
}
