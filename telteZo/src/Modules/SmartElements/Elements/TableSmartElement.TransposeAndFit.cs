/*
 * Rearranges a PowerPoint table held by the element. Transpose swaps rows and columns by building
 * a new table of swapped size, and Reverse mirrors the column order through a duplicate of the
 * shape. Both copy cells pairwise, swap the result in with SetShape, then work out header rows,
 * header columns and banding again and reapply hyperlinks, merges and sizes. AutoFitColumns and
 * DistributeColumns resize columns within the table's current total width, and the selection
 * helpers rebuild a selection by selecting one cell and sending Shift+arrow keystrokes. The
 * operations share the element's Shape, its row and column update lists and the gradient, texture
 * and picture error counters, which are reset at the start and passed to ShowWarning at the end.
 */
using telteZo.Helpers;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Table = Microsoft.Office.Interop.PowerPoint.Table;

using static telteZo.Helpers.PowerPointHelpers;
using static telteZo.Helpers.FormatHelpers;

namespace telteZo.Modules.SmartElements.Elements
{
    public partial class TableSmartElement : SmartElement
    {
        #region Methods

        /// <summary>
        /// Swaps rows and columns, so a table with 3 rows and 5 columns becomes one with 5 rows and
        /// 3 columns, and old cell (r, c) lands at (c, r). Merged cells and hyperlink identities
        /// are captured before anything changes because the original table is deleted midway. They
        /// are applied to the new table at the end.
        /// </summary>
        public void Transpose()
        {
            // The counters are reset so the warning at the end reports only this run.
            gradientErrors = 0;
            textureErrors = 0;
            pictureErrors = 0;
            Dictionary<RectangleF, List<telteZo.Helpers.POINT>> mergedCells = GetMergedCells();
            GetHyperlinksIdentity();

            // The row and column lists are filled from the current table so the following scans
            // and resets cover the whole table, not only a selection.
            UpdateRows = GetAllRows();
            UpdateColumns = GetAllColumns();
            UpdateRowsNoStandard = GetAllRows();
            UpdateColumnsNoStandard = GetAllColumns();

            #region count no standard props

            GetCellsNoStandard(true);

            #endregion

            bool styleNone = IsStyleNone();

            // Without a table style each header limit is 1, because the interop FirstRow, LastRow,
            // FirstCol and LastCol flags are booleans that mark a single row or column. With a
            // style, the layout's maxima apply.
            int trMax = styleNone ? 1 : Layout.TopRowsMax;
            int brMax = styleNone ? 1 : Layout.BottomRowsMax;
            int lcMax = styleNone ? 1 : Layout.LeftColumnsMax;
            int rcMax = styleNone ? 1 : Layout.RightColumnsMax;

            #region store old properties and place text and no standard props

            Table tbl = null; Columns cls = null; Rows rs = null;
            try
            {
                #region set default properties

                // Placeholders are filled before copying and emptied again in the finally block,
                // so every path through this try ends with FillEmptyPlaceholders(false).
                FillEmptyPlaceholders(true);

                // The position is saved here and written back to the replacement shape at the end.
                float left = Shape.Left;
                float top = Shape.Top;

                tbl = Shape.Table;
                cls = tbl.Columns;
                rs = tbl.Rows;

                #endregion

                #region reset no standard

                // The resets run before the cells are copied, so the copy sees the reset state of
                // every cell.
                ResetNoStandardProp(Act.Transpose);

                #endregion

                #region only standard

                ResetStandardProp(Act.Transpose);
                ResetHyperlinks(Act.Transpose);

                #endregion

                #region store old width and old rows/columns

                float w = Shape.Width;
                // These are the header counts of the old table, read after the resets. With no
                // style each count is 0 or 1, taken from the interop flags. Otherwise it is the
                // count kept on the element's Table.
                int trOld = styleNone ? tbl.FirstRow ? 1 : 0 : Table.TopRows;
                int brOld = styleNone ? tbl.LastRow ? 1 : 0 : Table.BottomRows;
                int lcOld = styleNone ? tbl.FirstCol ? 1 : 0 : Table.LeftColumns;
                int rcOld = styleNone ? tbl.LastCol ? 1 : 0 : Table.RightColumns;

                // Banding is read now and written back swapped, because the rows of the old table
                // become columns.
                bool rb = styleNone ? tbl.HorizBanding : Table.BandedRows;
                bool cb = styleNone ? tbl.VertBanding : Table.BandedColumns;

                #endregion
                
                #region store old text and formatting and transpose rows and columns

                // GetNewShape takes the row count first, so passing the column count there gives
                // the swapped size. The new table sits beside the old one until SetShape replaces
                // the old one.
                Shape newShape = GetNewShape(cls.Count, rs.Count, Shape);
                Table newTbl = newShape.Table;
                // The outer loop runs over old columns and the inner loop over old rows, so new
                // cell (i, ii) pairs with old cell (ii, i). For example, old (2, 4) goes to new
                // (4, 2).
                for (int i = 1; i <= cls.Count; i++)
                {
                    for (int ii = 1; ii <= rs.Count; ii++)
                    {
                        Cell newCell = null; Shape newCellShape = null; Cell oldCell = null; Shape oldCellShape = null;
                        // A pair that throws is skipped without logging, and the loop continues
                        // with the next cell.
                        try
                        {
                            newCell = newTbl.Cell(i, ii);
                            newCellShape = newCell.Shape;

                            oldCell = tbl.Cell(ii, i);
                            oldCellShape = oldCell.Shape;

                            // The cell of the table that is kept comes first here, as it does in
                            // Reverse.
                            SetCell(newCellShape, oldCellShape);
                        }
                        catch { }
                        finally
                        {
                            // Each cell wrapper is released at once so COM references do not pile
                            // up over rows × columns iterations.
                            if (oldCellShape != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(oldCellShape);
                            if (oldCell != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(oldCell);
                            if (newCellShape != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(newCellShape);
                            if (newCell != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(newCell);
                        }
                    }
                }
                // The old table's objects are released and set to null before SetShape deletes the
                // old shape, so the outer finally does not release them a second time.
                if (rs != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rs);
                if (cls != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(cls);
                if (tbl != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(tbl);
                rs = null; cls = null; tbl = null;

                // The name is restored after the swap because SetShape may put a duplicate of the
                // new shape in its place.
                string name = Shape.Name;

                SetShape(newShape);

                Shape.Name = name;

                #endregion

                #region format

                // From here tbl refers to the new table, and the outer finally releases it.
                tbl = Shape.Table;

                // Header rows come from old header columns and header columns from old header
                // rows, each clamped to its limit. With old left columns 2 and a top-row limit of
                // 1, TopRows becomes 1. With old bottom rows 0, RightColumns becomes 0.
                Table.TopRows = Math.Min(trMax, lcOld);
                Table.BottomRows = Math.Min(brMax, rcOld);
                Table.LeftColumns = Math.Min(lcMax, trOld);
                Table.RightColumns = Math.Min(rcMax, brOld);

                // Old row banding becomes column banding and the other way round, following the
                // transposition.
                Table.BandedRows = cb;
                Table.BandedColumns = rb;

                // The interop flags are set from the final counts so the flags and the counts
                // agree.
                tbl.FirstRow = Table.TopRows > 0;
                tbl.LastRow = Table.BottomRows > 0;
                tbl.FirstCol = Table.LeftColumns > 0;
                tbl.LastCol = Table.RightColumns > 0;

                tbl.HorizBanding = cb;
                tbl.VertBanding = rb;

                #endregion

                #region set properties
                // The width is only grown back: a transposed table narrower than the old width is
                // widened to it, and a wider one keeps its own width.
                if (Shape.Width < w) Shape.Width = w;
                Shape.Left = left;
                Shape.Top = top;
                #endregion
            }
            catch (Exception e) { UiHelpers.LogError(e); }
            finally
            {
                // This releases whichever table tbl holds at that point (the new one, or the old
                // one if an error came before the swap) and empties the placeholders on every
                // path.
                if (tbl != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(tbl);
                FillEmptyPlaceholders(false);
            }

            #endregion

            #region update table

            // The lists are rebuilt because the row and column counts have swapped. The lists set
            // at the start describe the old table.
            UpdateRows = GetAllRows();
            UpdateColumns = GetAllColumns();
            UpdateRowsNoStandard = GetAllRows();
            UpdateColumnsNoStandard = GetAllColumns();

            UpdateTable();
            SetHyperlinks();

            tbl = Shape.Table;
            // Merges captured from the old table are applied with Act.Transpose after the contents
            // and hyperlinks are back.
            MergeSplit(tbl, mergedCells, Act.Transpose);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(tbl);

            // Column widths are fitted to the transposed content. AutoFitColumns also resets the
            // height.
            AutoFitColumns();

            // Each list holds only 1, so only cell (1, 1) is selected. With one row and one
            // column, no Shift+arrow keys are sent.
            List<int> csSel = new List<int> { 1 }, rsSel = new List<int> { 1 };
            SelectColumns(csSel, rsSel);

            UndoFix();
            ShowWarning(gradientErrors, textureErrors, pictureErrors);

            #endregion
        }

        /// <summary>
        /// Adds a table of rsCount × csCount on the old shape's slide and returns it. The table
        /// gets the old shape's box, z-order position, name, style id and every tag, and the old
        /// shape stays in place. On failure the error is logged and null is returned.
        /// </summary>
        private Shape GetNewShape(int rsCount, int csCount, Shape oldShape)
        {
            Slide slide = null;
            Shapes shapes = null;
            Shape newShape = null;
            Table oldTbl = null, newTbl = null;
            TableStyle tblSt = null;
            Tags tgsOld = null, tgsNew = null;
            try
            {
                oldTbl = oldShape.Table;

                slide = oldShape.Parent;
                shapes = slide.Shapes;

                newShape = shapes.AddTable(rsCount, csCount, oldShape.Left, oldShape.Top, oldShape.Width, oldShape.Height);

                // Setting the old shape's z-order position puts the new table at the same stacking
                // level among the slide's shapes.
                newShape.SetZOrderPosition(oldShape.ZOrderPosition);

                newShape.Name = oldShape.Name;
                newTbl = newShape.Table;
                tblSt = oldTbl.Style;
                string styleId = tblSt.Id;
                // The old table's style is applied to the new one by its id.
                newTbl.ApplyStyle(styleId, false);

                tgsOld = oldShape.Tags;
                tgsNew = newShape.Tags;
                // Tags are copied by name and value over 1-based indices, so data stored on the
                // shape follows it to the new table.
                for (int i = 1; i <= tgsOld.Count; i++)
                {
                    tgsNew.Add(tgsOld.Name(i), tgsOld.Value(i));
                }

                return newShape;
            }
            catch (Exception e) { UiHelpers.LogError(e); }
            finally
            {
                // newShape is not released here because it is returned to the caller.
                if (tgsNew != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(tgsNew);
                if (tgsOld != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(tgsOld);
                if (tblSt != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(tblSt);
                if (oldTbl != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(oldTbl);
                if (shapes != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
                if (slide != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
            }
            return null;
        }

        /// <summary>
        /// Makes srcShape the element's Shape and deletes the old shape. The placeholder test must
        /// be read before the old shape is deleted. When the old shape was a placeholder, the
        /// element takes a duplicate made by GetShapeDuplicate(srcShape, true) and srcShape itself
        /// is deleted.
        /// </summary>
        private void SetShape(Shape srcShape)
        {
            bool placeholder = Shape.Type == Microsoft.Office.Core.MsoShapeType.msoPlaceholder;

            DeleteAndReleaseShape(Shape);

            if (placeholder)
            {
                Shape = GetShapeDuplicate(srcShape, true);
                DeleteAndReleaseShape(srcShape);
            }
            else
            {
                Shape = srcShape;
            }
        }

        /// <summary>
        /// Mirrors the column order while rows stay in place: with 4 columns, column 1 trades with
        /// 4 and 2 with 3. Cells are paired into a duplicate of the current shape, which then
        /// replaces it. Row heights and the mirrored column widths are restored afterwards.
        /// </summary>
        public void Reverse()
        {
            gradientErrors = 0;
            textureErrors = 0;
            pictureErrors = 0;
            Dictionary<RectangleF, List<telteZo.Helpers.POINT>> mergedCells = GetMergedCells();
            GetHyperlinksIdentity();

            UpdateRows = GetAllRows();
            UpdateColumns = GetAllColumns();
            UpdateRowsNoStandard = GetAllRows();
            UpdateColumnsNoStandard = GetAllColumns();

            #region count no standard props

            GetCellsNoStandard(true);

            #endregion

            #region store old properties and place text and no standard props

            // Sizes are captured from the original table so they can be set on the mirrored table
            // once it replaces the original.
            List<float> rsHei = new List<float>();
            List<float> csWid = new List<float>();

            bool rows = false, cols = false;

            bool styleNone = IsStyleNone();

            int lcMax = styleNone ? 1 : Layout.LeftColumnsMax;
            int rcMax = styleNone ? 1 : Layout.RightColumnsMax;

            Table tbl = null; Columns gtClms = null; Rows gtRws = null;

            try
            {
                FillEmptyPlaceholders(true);

                tbl = Shape.Table;
                gtClms = tbl.Columns;
                gtRws = tbl.Rows;

                for (int i = 1; i <= gtRws.Count; i++)
                {
                    Row r = gtRws[i];
                    rsHei.Add(r.Height);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(r);
                }
                // Widths are read from the last column to the first, so csWid is already in
                // mirrored order. Widths 50, 80, 120 become 120, 80, 50, and index i - 1 later
                // gives column i its new width.
                for (int i = gtClms.Count; i >= 1; i--)
                {
                    Column c = gtClms[i];
                    csWid.Add(c.Width);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(c);
                }

                #region reset no standard

                ResetNoStandardProp(Act.Reverse);

                #endregion

                #region only standard

                ResetStandardProp(Act.Reverse);
                ResetHyperlinks(Act.Reverse);

                #endregion

                #region store old rows/columns and some properties

                // These are the header counts of the original table, read after the resets. Top
                // and bottom rows are kept, and left and right columns are swapped below.
                int trOld = styleNone ? tbl.FirstRow ? 1 : 0 : Table.TopRows;
                int brOld = styleNone ? tbl.LastRow ? 1 : 0 : Table.BottomRows;
                int lcOld = styleNone ? tbl.FirstCol ? 1 : 0 : Table.LeftColumns;
                int rcOld = styleNone ? tbl.LastCol ? 1 : 0 : Table.RightColumns;

                rows = styleNone ? tbl.HorizBanding : Table.BandedRows;
                cols = styleNone ? tbl.VertBanding : Table.BandedColumns;

                // Without a style, the interop banding flags are switched off before the duplicate
                // is made and switched back on from rows and cols after UpdateTable.
                if (styleNone)
                {
                    tbl.HorizBanding = false;
                    tbl.VertBanding = false;
                }

                #endregion
                   
                #region store old text and formatting and transpose rows and columns

                // The lists are refreshed after the resets and are not rebuilt again before
                // UpdateTable, because mirroring keeps the same dimensions.
                UpdateRows = GetAllRows();
                UpdateColumns = GetAllColumns();

                // The duplicate is taken after the resets, so it holds the reset state. It is the
                // table that is kept, while the original is deleted by SetShape.
                Shape oldShape = GetShapeDuplicate(Shape, false);
                Table oldTbl = oldShape.Table;

                for (int i = 1; i <= gtClms.Count; i++)
                {
                    for (int ii = 1; ii <= gtRws.Count; ii++)
                    {
                        Cell oldCell = null; Shape oldCellShape = null; Cell newCell = null; Shape newCellShape = null;
                        try
                        {
                            oldCell = oldTbl.Cell(ii, i);
                            oldCellShape = oldCell.Shape;

                            // Column i of the duplicate pairs with column count - i + 1 of the
                            // original. With 4 columns, 1 pairs with 4, 2 with 3, 3 with 2 and 4
                            // with 1.
                            newCell = tbl.Cell(ii, (gtClms.Count - i) + 1);
                            newCellShape = newCell.Shape;

                            // As in Transpose, the cell of the table that is kept is passed first.
                            // Unlike Transpose, a failing pair is logged.
                            SetCell(oldCellShape, newCellShape);
                        }
                        catch (Exception e) { UiHelpers.LogError(e); }
                        finally
                        {
                            if (newCellShape != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(newCellShape);
                            if (newCell != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(newCell);
                            if (oldCellShape != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(oldCellShape);
                            if (oldCell != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(oldCell);
                        }
                    }
                }
                // These are released and set to null before SetShape deletes the original, so the
                // finally does not release them again.
                if (gtRws != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(gtRws);
                if (gtClms != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(gtClms);
                if (tbl != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(tbl);
                gtRws = null; gtClms = null; tbl = null;

                string name = Shape.Name;

                SetShape(oldShape);
                Shape.Name = name;

                #endregion 
            
                #region format

                tbl = Shape.Table;

                // Top and bottom rows keep their counts, while the left and right header columns
                // trade places, each clamped to its limit. For example, old left 0 and right 2
                // with a limit of 1 give left 1 and right 0.
                Table.TopRows = trOld;
                Table.BottomRows = brOld;
                Table.LeftColumns = Math.Min(lcMax, rcOld);
                Table.RightColumns = Math.Min(rcMax, lcOld);

                // Banding keeps its old values because rows and columns keep their direction.
                Table.BandedRows = rows;
                Table.BandedColumns = cols;

                tbl.FirstRow = trOld > 0;
                tbl.LastRow = brOld > 0;
                tbl.FirstCol = Table.LeftColumns > 0;
                tbl.LastCol = Table.RightColumns > 0;

                #endregion
            }
            catch { }
            finally
            {
                if (gtRws != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(gtRws);
                if (gtClms != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(gtClms);
                if (tbl != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(tbl);
            }

            #endregion

            #region update table
            
            // UpdateTable uses the row and column lists refreshed before the copy, which still
            // match the dimensions.
            UpdateTable();
            SetHyperlinks();

            // For a table without a style, the banding flags switched off earlier are restored
            // now, after UpdateTable.
            if (styleNone)
            {
                tbl = null;
                try
                {
                    tbl = Shape.Table;

                    tbl.HorizBanding = rows;
                    tbl.VertBanding = cols;
                }
                catch { }
                finally
                {
                    if (tbl != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(tbl);
                    // Placeholders are emptied here when there is no style. A styled table has
                    // them emptied right after this block.
                    FillEmptyPlaceholders(false);
                }
            }
            if (!styleNone) FillEmptyPlaceholders(false);

            tbl = null; gtRws = null; gtClms = null;
            try
            {
                tbl = Shape.Table;
                gtRws = tbl.Rows;
                gtClms = tbl.Columns;

                // Heights are reapplied in their original order because rows are not mirrored. A
                // row that fails is skipped.
                for (int i = 1; i <= gtRws.Count; i++)
                {
                    Row r = null;
                    try
                    {
                        r = gtRws[i];
                        r.Height = rsHei[i-1];
                    }
                    catch { }
                    finally
                    {
                        if (r != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(r);
                    }
                }
                // Widths from the reversed list go to the columns in index order, so each width
                // follows its mirrored content.
                for (int i = 1; i <= gtClms.Count; i++)
                {
                    Column c = null;
                    try
                    {
                        c = gtClms[i];
                        c.Width = csWid[i - 1];
                    }
                    catch { }
                    finally
                    {
                        if (c != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(c);
                    }
                }
                // Merged regions captured at the start are applied with Act.Reverse once the sizes
                // are back.
                MergeSplit(tbl, mergedCells, Act.Reverse);
            }
            catch { }
            finally
            {
                if (gtClms != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(gtClms);
                if (gtRws != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(gtRws);
                if (tbl != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(tbl);
            }

            // The method ends with cell (1, 1) selected, as Transpose does.
            List<int> csSel = new List<int> { 1 }, rsSel = new List<int> { 1 };
            SelectColumns(csSel, rsSel);

            UndoFix();
            ShowWarning(gradientErrors, textureErrors, pictureErrors);

            #endregion
        }

        /// <summary>
        /// Marks the selected rows and columns for update, removes highlighting and then redraws.
        /// An unstyled table goes through Update(Redraw.All), a styled one through
        /// UpdateXml(false). The counters are reset first so the warning reports only this run.
        /// </summary>
        public void SetStandard()
        {
            gradientErrors = 0;
            textureErrors = 0;
            pictureErrors = 0;
            UpdateRows = GetSelectedRows();
            UpdateColumns = GetSelectedColumns();

            // RemoveHighlight may replace the element's shape with a duplicate, so it runs before
            // the redraw reads Shape.
            RemoveHighlight();

            if (IsStyleNone())
            {
                Update(Redraw.All);
            } 
            else
            {
                UpdateXml(false);
            }

            UndoFix();
            ShowWarning(gradientErrors, textureErrors, pictureErrors);
        }

        /// <summary>
        /// Sizes each column to its widest text plus a 20-point margin while keeping the table's
        /// total width. Any surplus is split evenly. When the text needs more than the total,
        /// columns whose need fits an equal share get exactly that need, and the rest share what
        /// remains.
        /// </summary>
        public void AutoFitColumns()
        {
            List<float> newWids = new List<float>();
            List<int> csWidDone = new List<int>();

            #region get all infos

            float totWi = 0, totWiNew = 0, offsetTextBox = 20;
            Slide slide = null;
            Shapes shapesSlide = null;
            Table tbl = null;
            Columns cls = null;
            Rows rs = null;

            try
            {
                slide = Shape.Parent;
                shapesSlide = slide.Shapes;

                tbl = Shape.Table;

                cls = tbl.Columns;
                rs = tbl.Rows;

                #region get availabel table width

                // The current total width is the budget the new widths must add up to.
                for (int ci = 1; ci <= cls.Count; ci++)
                {
                    Column c = cls[ci];
                    totWi += c.Width;
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(c);
                }

                #endregion

                #region get nessesary table width

                for (int ci = 1; ci <= cls.Count; ci++)
                {
                    // Every column starts at the margin alone, so a column with no text asks for
                    // 20.
                    float width = offsetTextBox;
                    for (int r = 1; r <= rs.Count; r++)
                    {
                        Cell cell = null;
                        Shape shape = null;
                        TextFrame2 tf = null;
                        Microsoft.Office.Core.TextRange2 txtRg = null;
                        try
                        {
                            cell = tbl.Cell(r, ci);
                            shape = cell.Shape;
                            tf = shape.TextFrame2;
                            txtRg = tf.TextRange;

                            // Text is measured in a temporary text box on the same slide. The
                            // cell's text and formatting are copied in and trimmed, and the box
                            // auto-sizes without wrapping, so BoundWidth is the width of the
                            // longest line.
                            if (!string.IsNullOrEmpty(txtRg.Text))
                            {
                                Shape tb = null;
                                TextFrame2 tc = null;
                                Microsoft.Office.Core.TextRange2 trTf = null;
                                try
                                {
                                    // The 1000 × 100 box at the slide's corner is only a starting
                                    // size. Auto-size reshapes it before it is measured.
                                    tb = shapesSlide.AddTextbox(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, 1000, 100);

                                    tc = tb.TextFrame2;
                                    trTf = tc.TextRange;

                                    trTf.Text = txtRg.Text;

                                    CopyPasteTextFormats(shape, tb);
                                    // Trimming after the formats are copied keeps leading and
                                    // trailing whitespace out of the measured width.
                                    trTf.Text = trTf.Text.Trim();

                                    tc.AutoSize = Microsoft.Office.Core.MsoAutoSize.msoAutoSizeShapeToFitText;
                                    tc.WordWrap = Microsoft.Office.Core.MsoTriState.msoFalse;

                                    float w = trTf.BoundWidth;

                                    // Over all rows, the column keeps the largest measured width
                                    // plus the margin.
                                    if (width < w + offsetTextBox) width = w + offsetTextBox;
                                }
                                catch { }
                                finally
                                {
                                    if (trTf != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(trTf);
                                    if (tc != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(tc);
                                    // The temporary box goes to DeleteAndReleaseShape in the
                                    // finally whether or not the measurement succeeded.
                                    if (tb != null) DeleteAndReleaseShape(tb);
                                    tb = null;
                                }
                            }
                        }
                        catch (Exception e) { UiHelpers.LogError(e); }
                        finally
                        {
                            if (txtRg != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(txtRg);
                            if (tf != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(tf);
                            if (shape != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                            if (cell != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(cell);
                        }
                    }

                    newWids.Add(width);
                    totWiNew += width;
                }

                #endregion

                #region set col width

                // When the text needs less than the budget, the surplus is shared evenly. With a
                // budget of 600 and needs of 100, 150 and 200 (total 450), each column gets 50
                // extra, giving 150, 200 and 250.
                if (totWiNew < totWi)
                {
                    float extraWidth = (totWi - totWiNew) / cls.Count;

                    for (int ci = 1; ci <= cls.Count; ci++)
                    {
                        Column c = cls[ci];
                        c.Width = newWids[ci - 1] + extraWidth;
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(c);
                    }
                }
                else
                {
                    float totWiDone = 0;
                    // Otherwise the space is filled in passes. Start with an equal share. Columns
                    // needing no more than the share get exactly their need, and the share is
                    // recomputed for the rest. With a budget of 300 and needs of 60, 100 and 250,
                    // the share of 100 fits the first two, the 140 left goes to the third, and the
                    // total stays 300.
                    float newWid = totWi / cls.Count;

                    while (true)
                    {
                        List<int> csWidFit = GetCsWidthFit(csWidDone, newWids, newWid);
                        if (csWidFit.Count <= 0) break;
                        foreach (int csFit in csWidFit)
                        {
                            Column c = cls[csFit];
                            c.Width = newWids[csFit - 1];
                            totWiDone += newWids[csFit - 1];
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(c);
                            csWidDone.Add(csFit);
                        }
                        // Columns placed in a pass needed no more than the share, so the new share
                        // is never smaller. When every column has been placed, the float division
                        // by zero gives an infinity or NaN without throwing, the next pass finds
                        // no column, and newWid is not used.
                        newWid = (totWi - totWiDone) / (cls.Count - csWidDone.Count);
                    }

                    // Every column still unplaced gets the final share, so the widths add up to
                    // the original total.
                    for (int ci = 1; ci <= cls.Count; ci++)
                    {
                        if (!csWidDone.Contains(ci))
                        {
                            Column c = cls[ci];
                            c.Width = newWid;
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(c);
                        }
                    }
                }

                #endregion
            }
            catch { }
            finally
            {
                if (rs != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rs);
                if (cls != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(cls);
                if (tbl != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(tbl);
                if (shapesSlide != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shapesSlide);
                if (slide != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
            }

            #endregion

            // Setting the height to 1 after the widths change shrinks the table to the smallest
            // height PowerPoint allows for its contents.
            Shape.Height = 1;
        }

        /// <summary>
        /// Gives every column the average of the current widths, so the total is unchanged: 100,
        /// 200 and 300 become 200 each. Failures are ignored, and the height is then reset as in
        /// AutoFitColumns.
        /// </summary>
        public void DistributeColumns()
        {
            #region get all infos
            Table tbl = null;
            Columns cls = null;
            float totWi = 0;

            try
            {
                tbl = Shape.Table;

                cls = tbl.Columns;

                #region get availabel table width

                for (int ci = 1; ci <= cls.Count; ci++)
                {
                    Column c = cls[ci];
                    totWi += c.Width;
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(c);
                }

                #endregion

                float newWid = totWi / cls.Count;

                for (int ci = 1; ci <= cls.Count; ci++)
                {
                    Column c = cls[ci];
                    c.Width = newWid;
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(c);
                }
            }
            catch { }
            finally
            {
                if (cls != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(cls);
                if (tbl != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(tbl);
            }

            #endregion

            Shape.Height = 1;
        }

        /// <summary>
        /// Returns the 1-based indices of columns that are not yet in csWidthFitIn and whose wanted
        /// width in csWidthSoll is at most width. An empty result ends the fitting loop in
        /// AutoFitColumns.
        /// </summary>
        private List<int> GetCsWidthFit(List<int> csWidthFitIn, List<float> csWidthSoll, float width)
        {
            List<int> newIns = new List<int>();
            for (int i = 1; i <= csWidthSoll.Count; i++)
            {
                if (!csWidthFitIn.Contains(i) && csWidthSoll[i - 1] <= width)
                {
                    newIns.Add(i);
                }
            }
            return newIns;
        }

        /// <summary>
        /// When the table has highlighting or a special fill, the element's shape is replaced with
        /// a duplicate from GetShapeDuplicate(Shape, false). Name and position are carried over,
        /// and any failure is logged.
        /// </summary>
        public void RemoveHighlight()
        {
            Table tbl = null;
            try
            {
                tbl = Shape.Table;

                if (IsHighlightOrSpecialFill(tbl))
                {
                    float left = Shape.Left;
                    float top = Shape.Top;

                    Shape oldShape = GetShapeDuplicate(Shape, false);
                    string name = Shape.Name;

                    SetShape(oldShape);

                    Shape.Name = name;
                    Shape.Left = left;
                    Shape.Top = top;
                }
            }
            catch (Exception e) { UiHelpers.LogError(e); }
            finally
            {
                if (tbl != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(tbl);
            }
        }

        public List<ColumnIdent> GetColumnsIdent(List<int> selRows, bool selectedColumns = false)
        {
            // The first selected row is used only when more than one row is given. A single row,
            // as in {3}, falls back to row 1, while {3, 4} uses row 3.
            int rSel = selRows.Count > 1 ? selRows[0] : 1;
            List<ColumnIdent> cis = new List<ColumnIdent>();
            // The columns are either the selected ones or the non-empty ones, and each gets one
            // identity read at row rSel.
            foreach (int cSel in selectedColumns ? GetSelectedColumns() : GetNoEmptyColumns())
            {
                ColumnIdent ci = GetColumnIdent(rSel, cSel);
                cis.Add(ci);
            }
            return cis;
        }

        public CheckNumberFormatResult CheckValidNumbers(SelectOption sel)
        {
            // Columns come from the selection for Selected or SelectedColumns and are otherwise
            // the non-empty columns. Rows come from the selection for Selected or SelectedRows and
            // are otherwise all rows.
            List<int> csSel = sel == SelectOption.Selected || sel == SelectOption.SelectedColumns ? GetSelectedColumns() : GetNoEmptyColumns();
            List<int> rsSel = sel == SelectOption.Selected || sel == SelectOption.SelectedRows ? GetSelectedRows() : GetAllRows();
            return CheckNumberFormat(GetTexts(rsSel, csSel), true);
        }

        public bool IsStandardSize(Table tbl)
        {
            int rowsCount = 0, columnsCount = 0;
            Rows rs = null;
            Columns cs = null;
            try
            {
                rs = tbl.Rows;
                cs = tbl.Columns;
                rowsCount = rs.Count;
                columnsCount = cs.Count;
            }
            catch { }
            finally
            {
                if (rs != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rs);
                if (cs != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(cs);
            }

            // Returns true when tableSize is 0, when the cell count is 0 (which includes a failed
            // read that left both counts at 0), or when rows × columns equals tableSize. For
            // example, a 3 × 4 table with tableSize 12 returns true.
            return tableSize == 0 || (rowsCount * columnsCount) == 0 || (rowsCount * columnsCount == tableSize);
        }

        /// <summary>
        /// Selects a contiguous block whose top-left corner is the first row and the first listed
        /// column. Only the first entry and the count of each list are used. A null rsSel starts at
        /// row 1 and spans every row.
        /// </summary>
        public void SelectColumns(List<int> csSel, List<int> rsSel = null)
        {
            Table gt = null;
            Rows gtRows = null;
            Cell cell = null;
            try
            {
                gt = Shape.Table;
                gtRows = gt.Rows;

                int rIx = rsSel == null ? 1 : rsSel[0];
                int rCnt = rsSel == null ? gtRows.Count : rsSel.Count;

                cell = gt.Cell(rIx, csSel[0]);

                // Selecting is true only during the Select call itself, not while the keystrokes
                // are sent.
                Selecting = true;
                cell.Select();
                Selecting = false;

                for (int i = 1; i < rCnt; i++)
                {
                    // SendKeys.Send sends keystrokes to the active window, so each Shift+Down
                    // extends the selection by one row. With 5 rows, 4 presses cover them all.
                    SendKeys.Send("+{DOWN}");
                }
                if (csSel.Count > 1)
                {
                    for (int i = 0; i < csSel.Count - 1; i++)
                    {
                        SendKeys.Send("+{RIGHT}");
                    }
                }
            }
            catch
            {

            }
            finally
            {
                if (cell != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(cell);
                if (gtRows != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(gtRows);
                if (gt != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(gt);
            }
        }

        /// <summary>
        /// Selects the listed rows across every column. An empty list returns at once. Only the
        /// first row and the count are used, so the rows are taken as a contiguous block.
        /// </summary>
        private void SelectRows(List<int> rsSel)
        {
            if (rsSel.Count == 0) return;
            Table gt = null;
            Columns gtClms = null;
            Cell cell = null;
            try
            {
                gt = Shape.Table;
                gtClms = gt.Columns;

                cell = gt.Cell(rsSel[0], 1);

                Selecting = true;
                cell.Select();
                Selecting = false;

                // Shift+Right is sent once per column after the first, so the selection spans the
                // full width before it is extended down.
                for (int i = 1; i < gtClms.Count; i++)
                {
                    SendKeys.Send("+{RIGHT}");
                }
                if (rsSel.Count > 1)
                {
                    for (int i = 0; i < rsSel.Count - 1; i++)
                    {
                        SendKeys.Send("+{DOWN}");
                    }
                }
            }
            catch
            {

            }
            finally
            {
                if (cell != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(cell);
                if (gtClms != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(gtClms);
                if (gt != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(gt);
            }
        }

        /// <summary>
        /// Clears Updating when the timer fires, then stops the timer, detaches this handler and
        /// drops the reference, so the timer fires this handler only once.
        /// </summary>
        private void MoveRowsColumnsTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            Updating = false;

            if (timer != null)
            {
                timer.Stop();
                timer.Elapsed -= MoveRowsColumnsTimer_Elapsed;
                timer = null;
            }
        }

        /// <summary>
        /// Returns, in ascending order, the 1-based index of each column that has at least one
        /// selected cell. A cell that cannot be read counts as unselected, and a failure to read
        /// the table yields an empty list.
        /// </summary>
        public List<int> GetSelectedColumns()
        {
            List<int> selCols = new List<int>();

            Table tbl = null;
            Columns cls = null;
            Rows rws = null;

            try
            {
                tbl = Shape.Table;
                cls = tbl.Columns;
                rws = tbl.Rows;

                for (int c = 1; c <= cls.Count; c++)
                {
                    for (int r = 1; r <= rws.Count; r++)
                    {
                        bool sel = false;
                        Cell cell = null;
                        try
                        {
                            cell = tbl.Cell(r, c);
                            sel = cell.Selected;
                        }
                        catch { }
                        finally
                        {
                            if (cell != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(cell);
                        }
                        if (sel)
                        {
                            selCols.Add(c);
                            // Once one selected cell is found, the column's remaining rows are not
                            // checked, so each index appears once.
                            break;
                        }
                    }
                }
            }
            catch { }
            finally
            {
                if (rws != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rws);
                if (cls != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(cls);
                if (tbl != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(tbl);
            }

            return selCols;
        }
        #endregion
    }
}
