/*
 * Reads and rewrites the cells of the PowerPoint table held by this element's Shape, working
 * through COM interop. Query helpers return 1-based row and column numbers, cell texts and cell
 * Shapes. Writer helpers copy text, fill (solid, gradient or pattern) and borders from source cell
 * shapes into a destination table, and count fills they cannot reproduce in gradientErrors,
 * textureErrors and pictureErrors. Most COM objects taken from the object model are released with
 * Marshal.ReleaseComObject in finally blocks. Cell Shapes returned by GetCells are the exception:
 * the caller must release them, as GetTexts and SetColumnCells do. Most methods swallow exceptions
 * and return whatever they gathered, so a failure yields a partial or empty result rather than an
 * error.
 */
using telteZo.Helpers;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using ColorFormat = Microsoft.Office.Interop.PowerPoint.ColorFormat;
using FillFormat = Microsoft.Office.Interop.PowerPoint.FillFormat;
using LineFormat = Microsoft.Office.Interop.PowerPoint.LineFormat;
using Borders = Microsoft.Office.Interop.PowerPoint.Borders;

namespace telteZo.Modules.SmartElements.Elements
{
    public partial class TableSmartElement : SmartElement
    {
        /// <summary>
        /// Returns the 1-based numbers of rows that have at least one selected cell, in ascending
        /// order. Each row is added at most once. For example, if cells (2,1) and (2,3) are
        /// selected, the scan of row 2 stops at column 1 and the result is [2]. If the table cannot
        /// be read, the result is empty.
        /// </summary>
        public List<int> GetSelectedRows()
        {
            List<int> result = new List<int>();

            Microsoft.Office.Interop.PowerPoint.Table t = null;
            Microsoft.Office.Interop.PowerPoint.Columns clmns = null;
            Rows rows = null;
            try
            {
                t = Shape.Table;
                clmns = t.Columns;
                rows = t.Rows;
                int startRow = 1;
                // Rows and columns in the PowerPoint table object model are 1-based, so the loops
                // run from 1 up to and including Count.
                for (int i = startRow; i <= rows.Count; i++)
                {
                    for (int j = 1; j <= clmns.Count; j++)
                    {
                        bool selected = false;
                        Cell cl = null;
                        // A cell that cannot be fetched or queried counts as not selected, so one
                        // bad cell does not abort the whole scan.
                        try
                        {
                            cl = t.Cell(i, j);
                            selected = cl.Selected;
                        }
                        catch { }
                        finally { if (cl != null) Marshal.ReleaseComObject(cl); }
                        if (selected)
                        {
                            result.Add(i);
                            // One selected cell is enough to mark the row, so the remaining
                            // columns of this row are skipped.
                            break;
                        }
                    }
                }
            }
            catch { }
            finally
            {
                // The COM wrappers are released in reverse order of acquisition, and only if they
                // were obtained before any failure.
                if (rows != null) Marshal.ReleaseComObject(rows);
                if (clmns != null) Marshal.ReleaseComObject(clmns);
                if (t != null) Marshal.ReleaseComObject(t);
            }
            return result;
        }

        /// <summary>
        /// Returns every row number from 1 to Rows.Count. For example, a 3-row table gives [1, 2,
        /// 3]. An unreadable table gives an empty list.
        /// </summary>
        public List<int> GetAllRows()
        {
            List<int> result = new List<int>();

            Microsoft.Office.Interop.PowerPoint.Table t = null;
            Rows rows = null;
            try
            {
                t = Shape.Table;
                rows = t.Rows;
                for (int i = 1; i <= rows.Count; i++)
                {
                    result.Add(i);
                }
            }
            catch { }
            finally
            {
                if (rows != null) Marshal.ReleaseComObject(rows);
                if (t != null) Marshal.ReleaseComObject(t);
            }
            return result;
        }

        /// <summary>
        /// Returns the 1-based numbers of columns in which at least one cell holds non-whitespace
        /// text. For example, a column whose cells read "", " " and "A" is included, while one with
        /// only blanks is not.
        /// </summary>
        private List<int> GetNoEmptyColumns()
        {
            List<int> result = new List<int>();

            Microsoft.Office.Interop.PowerPoint.Table t = null;
            Microsoft.Office.Interop.PowerPoint.Columns clmns = null;
            Rows rows = null;
            try
            {
                t = Shape.Table;
                clmns = t.Columns;
                rows = t.Rows;
                for (int j = 1; j <= clmns.Count; j++)
                {
                    for (int i = 1; i <= rows.Count; i++)
                    {

                        // GetCellText returns "" for a cell it cannot read, so such a cell is
                        // treated as empty here.
                        string str = GetCellText(t, i, j);
                        if (!string.IsNullOrWhiteSpace(str))
                        {
                            result.Add(j);
                            // The first non-blank cell decides the column, so the rest of its rows
                            // are not read.
                            break;
                        }
                    }
                }
            }
            catch { }
            finally
            {
                if (rows != null) Marshal.ReleaseComObject(rows);
                if (clmns != null) Marshal.ReleaseComObject(clmns);
                if (t != null) Marshal.ReleaseComObject(t);
            }
            return result;
        }

        /// <summary>
        /// Builds a ColumnIdent for column j, named from the text of cell (i, j). If the cell
        /// cannot be read, the name stays "" but the column number is still returned.
        /// </summary>
        private ColumnIdent GetColumnIdent(int i, int j)
        {
            string name = "";

            Microsoft.Office.Interop.PowerPoint.Table t = null;
            try
            {
                t = Shape.Table;
                name = GetCellText(t, i, j);
            }
            catch { }
            finally
            {
                if (t != null) Marshal.ReleaseComObject(t);
            }
            return new ColumnIdent(name, j);
        }

        /// <summary>
        /// Wraps the single column in a list and reuses GetCells. The returned Shapes belong to the
        /// caller, who must release them.
        /// </summary>
        private List<Shape> GetColumnCells(int column, List<int> rows)
        {
            List<int> columns = new List<int>();
            columns.Add(column);
            return GetCells(rows, columns);
        }

        /// <summary>
        /// Resets the borders of every cell for which SollCellUpdate(i, j) returns true, walking
        /// column by column. A failure on one cell only skips that cell; the walk continues.
        /// </summary>
        private void RemoveAllCellBorders(bool styleNone = true)
        {
            Microsoft.Office.Interop.PowerPoint.Table t = null;
            Microsoft.Office.Interop.PowerPoint.Columns clmns = null;
            Rows rows = null;
            try
            {
                t = Shape.Table;
                clmns = t.Columns;
                rows = t.Rows;
                for (int j = 1; j <= clmns.Count; j++)
                {
                    for (int i = 1; i <= rows.Count; i++)
                    {
                        if (SollCellUpdate(i, j))
                        {
                            Cell cl = null;
                            try
                            {
                                cl = t.Cell(i, j);
                                RemoveCellBorders(cl, styleNone);
                            }
                            catch { }
                            finally { if (cl != null) Marshal.ReleaseComObject(cl); }
                        }
                    }
                }
            }
            catch { }
            finally
            {
                if (rows != null) Marshal.ReleaseComObject(rows);
                if (clmns != null) Marshal.ReleaseComObject(clmns);
                if (t != null) Marshal.ReleaseComObject(t);
            }
        }

        /// <summary>
        /// Resets all six borders of one cell. The loop relies on PpBorderType numbering Top, Left,
        /// Bottom, Right, DiagonalDown and DiagonalUp consecutively, so incrementing the enum
        /// visits each of them once.
        /// </summary>
        private void RemoveCellBorders(Cell cl, bool styleNone = true)
        {
            for (PpBorderType borderType = Microsoft.Office.Interop.PowerPoint.PpBorderType.ppBorderTop; borderType <= Microsoft.Office.Interop.PowerPoint.PpBorderType.ppBorderDiagonalUp; borderType = borderType + 1)
            {
                Microsoft.Office.Interop.PowerPoint.LineFormat lf = null;
                Microsoft.Office.Interop.PowerPoint.ColorFormat cfb = null;
                Microsoft.Office.Interop.PowerPoint.ColorFormat cffc = null;
                Microsoft.Office.Interop.PowerPoint.Borders borders = null;
                // Each border is handled in its own try block, so an error on one border does not
                // stop the rest.
                try
                {
                    borders = cl.Borders;
                    lf = borders[borderType];
                    cfb = lf.ForeColor;
                    cffc = lf.BackColor;
                    // With styleNone, the line takes its own back color as its fore color and a
                    // weight of 1. Without it, colour and weight are left as they are and only
                    // transparency changes.
                    if (styleNone && cfb.RGB != cffc.RGB)
                    {
                        cfb.RGB = cffc.RGB;
                    }
                    if (styleNone && lf.Weight != 1)
                    {
                        lf.Weight = 1;
                    }
                    // Both diagonal types sort after the four edge types, so this test picks
                    // exactly the diagonals. Diagonals become fully transparent (1), while edges
                    // are forced opaque (0).
                    if (borderType >= Microsoft.Office.Interop.PowerPoint.PpBorderType.ppBorderDiagonalDown)
                    {
                        lf.Transparency = 1;
                    }
                    else if (lf.Transparency != 0)
                    {
                        lf.Transparency = 0;

                    }
                }
                catch { }
                finally
                {
                    if (cfb != null) Marshal.ReleaseComObject(cfb);
                    if (cffc != null) Marshal.ReleaseComObject(cffc);
                    if (lf != null) Marshal.ReleaseComObject(lf);
                    if (borders != null) Marshal.ReleaseComObject(borders);
                }
            }
        }

        /// <summary>
        /// Copies the six border definitions in bordersProps onto the cell, in the order top, left,
        /// bottom, right, diagonal down, diagonal up. Each LineFormat is released right after use.
        /// If fetching one border throws, the later borders in that order are not applied.
        /// </summary>
        private void SetCellBorders(Cell cl, BordersProps bordersProps)
        {
            Borders clBord = null;
            try
            {
                clBord = cl.Borders;
                LineFormat lf = null;

                lf = clBord[PpBorderType.ppBorderTop];
                CopyPasteLineFormat(lf, bordersProps.Top);
                Marshal.ReleaseComObject(lf);

                lf = clBord[PpBorderType.ppBorderLeft];
                CopyPasteLineFormat(lf, bordersProps.Left);
                Marshal.ReleaseComObject(lf);

                lf = clBord[PpBorderType.ppBorderBottom];
                CopyPasteLineFormat(lf, bordersProps.Bottom);
                Marshal.ReleaseComObject(lf);

                lf = clBord[PpBorderType.ppBorderRight];
                CopyPasteLineFormat(lf, bordersProps.Right);
                Marshal.ReleaseComObject(lf);

                lf = clBord[PpBorderType.ppBorderDiagonalDown];
                CopyPasteLineFormat(lf, bordersProps.DiagonalDown);
                Marshal.ReleaseComObject(lf);

                lf = clBord[PpBorderType.ppBorderDiagonalUp];
                CopyPasteLineFormat(lf, bordersProps.DiagonalUp);
                Marshal.ReleaseComObject(lf);
            }
            catch { }
            finally
            {
                if (clBord != null) Marshal.ReleaseComObject(clBord);
            }
        }

        /// <summary>
        /// Copies one BordersProp onto a LineFormat, writing each property only when it differs
        /// from the current value. A negative RGB marks the whole side as "leave unchanged", so
        /// nothing is written. Within a side, a negative Weight or Transparency, or a Mixed Style
        /// or DashStyle, leaves that single property untouched. Visible is always synchronised.
        /// Errors are logged rather than swallowed.
        /// </summary>
        private void CopyPasteLineFormat(LineFormat lf, BordersProp lfSrc)
        {
            if (lfSrc.RGB < 0) return;
            ColorFormat cf = null;
            try
            {
                cf = lf.ForeColor;
                if (lf.Weight != lfSrc.Weight && lfSrc.Weight >= 0) lf.Weight = lfSrc.Weight;
                if (lf.Style != lfSrc.Style && lfSrc.Style != MsoLineStyle.msoLineStyleMixed) lf.Style = lfSrc.Style;
                if (lf.DashStyle != lfSrc.DashStyle && lfSrc.DashStyle != MsoLineDashStyle.msoLineDashStyleMixed) lf.DashStyle = lfSrc.DashStyle;
                if (cf.RGB != lfSrc.RGB) cf.RGB = lfSrc.RGB;
                if (lf.Transparency != lfSrc.Transparency && lfSrc.Transparency >= 0) lf.Transparency = lfSrc.Transparency;
                if (lf.Visible != lfSrc.Visible) lf.Visible = lfSrc.Visible;

            }
            catch (Exception ex) { UiHelpers.LogError(ex); }
            finally
            {
                if (cf != null) Marshal.ReleaseComObject(cf);
            }
        }

        /// <summary>
        /// Resets a single border of a cell: its fore color is set to its back color, its weight to
        /// 1 and its transparency to 0. Unlike RemoveCellBorders, this applies to diagonals too,
        /// which stay opaque.
        /// </summary>
        private void RemoveCellBorder(Cell cl, PpBorderType bt)
        {
            LineFormat lf = null;
            ColorFormat cfb = null;
            ColorFormat cffc = null;
            Borders borders = null;
            try
            {
                borders = cl.Borders;
                lf = borders[bt];
                cfb = lf.ForeColor;
                cffc = lf.BackColor;
                if (cfb.RGB != cffc.RGB)
                {
                    cfb.RGB = cffc.RGB;
                }
                if (lf.Weight != 1)
                {
                    lf.Weight = 1;
                }
                if (lf.Transparency != 0)
                {
                    lf.Transparency = 0;

                }

            }
            catch { }
            finally
            {
                if (cfb != null) Marshal.ReleaseComObject(cfb);
                if (cffc != null) Marshal.ReleaseComObject(cffc);
                if (lf != null) Marshal.ReleaseComObject(lf);
                if (borders != null) Marshal.ReleaseComObject(borders);
            }
        }

        /// <summary>
        /// Returns the texts of the given rows in one column, in the order of rows. A cell that
        /// cannot be read is left out, so the list can be shorter than rows.
        /// </summary>
        private List<string> GetColumnTexts(int column, List<int> rows)
        {
            List<int> columns = new List<int>();
            columns.Add(column);
            return GetTexts(rows, columns);
        }

        /// <summary>
        /// Reads the plain text of a cell through Shape.TextFrame2.TextRange. Any failure returns
        /// "". The cell itself stays owned by the caller; only the intermediate objects are
        /// released here.
        /// </summary>
        private string GetCellText(Cell cl)
        {
            string text = "";
            Microsoft.Office.Interop.PowerPoint.Shape shp = null;
            Microsoft.Office.Interop.PowerPoint.TextFrame2 txt = null;
            Microsoft.Office.Core.TextRange2 rng = null;
            try
            {
                shp = cl.Shape;
                txt = shp.TextFrame2;
                rng = txt.TextRange;
                text = rng.Text;
            }
            catch { }
            finally
            {
                if (rng != null) Marshal.ReleaseComObject(rng);
                if (txt != null) Marshal.ReleaseComObject(txt);
                if (shp != null) Marshal.ReleaseComObject(shp);
            }

            return text;
        }

        /// <summary>
        /// Fetches cell (i, j) from tbl and reads its text. It returns "" if the cell does not
        /// exist or cannot be read. The table object stays owned by the caller.
        /// </summary>
        private string GetCellText(Microsoft.Office.Interop.PowerPoint.Table tbl, int i, int j)
        {
            string text = "";
            Cell cl = null;
            try
            {
                cl = tbl.Cell(i, j);
                text = GetCellText(cl);
            }
            catch { }
            finally
            {
                if (cl != null) Marshal.ReleaseComObject(cl);
            }
            return text;
        }

        /// <summary>
        /// Collects the text of each cell Shape from GetCells, in the same column-major order. Each
        /// Shape is released right after it is read. A cell whose text cannot be read is skipped,
        /// so the list can hold fewer than rows × columns entries.
        /// </summary>
        private List<string> GetTexts(List<int> rows, List<int> columns)
        {
            List<string> result = new List<string>();

            foreach (Shape cltable in GetCells(rows, columns))
            {
                Microsoft.Office.Interop.PowerPoint.TextFrame2 txt = null;
                Microsoft.Office.Core.TextRange2 rng = null;
                try
                {
                    txt = cltable.TextFrame2;
                    rng = txt.TextRange;
                    result.Add(rng.Text);
                }
                catch { }
                finally
                {
                    if (rng != null) Marshal.ReleaseComObject(rng);
                    if (txt != null) Marshal.ReleaseComObject(txt);
                    if (cltable != null) Marshal.ReleaseComObject(cltable);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the Shape of each requested cell in column-major order. For example, columns [2,
        /// 3] and rows [1, 2] give cells (1,2), (2,2), (1,3), (2,3). Cells that cannot be fetched
        /// are skipped. The Shapes are not released here, so the caller owns and must release each
        /// one.
        /// </summary>
        private List<Shape> GetCells(List<int> rows, List<int> columns)
        {
            List<Shape> result = new List<Shape>();

            Microsoft.Office.Interop.PowerPoint.Table t = null;
            try
            {
                t = Shape.Table;
                foreach (int clNum in columns)
                {
                    foreach (int rwNum in rows)
                    {
                        Cell cl = null;
                        try
                        {
                            cl = t.Cell(rwNum, clNum);
                            // The Shape is kept past the release of its Cell wrapper because it is
                            // returned to the caller.
                            Shape shp = cl.Shape;
                            result.Add(shp);
                        }
                        catch { }
                        finally { if (cl != null) Marshal.ReleaseComObject(cl); }
                    }
                }
            }
            catch { }
            finally
            {
                if (t != null) Marshal.ReleaseComObject(t);
            }
            return result;
        }

        /// <summary>
        /// Returns the column numbers of the sort items in the same order as the items, parallel to
        /// GetSortColumOrders.
        /// </summary>
        private List<int> GetSortColumnNumbers(List<SortColumnIdent> sortColumnItems)
        {
            List<int> result = new List<int>();
            foreach (SortColumnIdent sitm in sortColumnItems)
            {
                result.Add(sitm.Column.Number);
            }
            return result;
        }

        /// <summary>
        /// Returns true for each item sorted ascending. Any other SortOrder value gives false. The
        /// list lines up index by index with GetSortColumnNumbers.
        /// </summary>
        private List<bool> GetSortColumOrders(List<SortColumnIdent> sortColumnItems)
        {
            List<bool> result = new List<bool>();
            foreach (SortColumnIdent sitm in sortColumnItems)
            {
                result.Add(sitm.Order == SortOrder.Ascending);
            }
            return result;
        }

        /// <summary>
        /// Writes the given cell Shapes into one column of shpDst, filling rows 1, 2, 3 and so on
        /// in list order, whatever rows they came from. For example, three shapes land in rows 1 to
        /// 3. Each source Shape is released after it is copied, so the list must not be used
        /// afterwards.
        /// </summary>
        private void SetColumnCells(Shape shpDst, int column, List<Shape> cells)
        {
            var j = column;
            int i = 1;
            foreach (Shape clShpSrc in cells)
            {
                SetCell(shpDst, i, j, clShpSrc);
                Marshal.ReleaseComObject(clShpSrc);
                i++;
            }
        }

        /// <summary>
        /// Finds the destination cell (row, column) in shpDst's table and copies clShpSrc into it.
        /// A missing cell or a failed copy is silently ignored.
        /// </summary>
        private void SetCell(Shape shpDst, int row, int column, Shape clShpSrc)
        {
            Microsoft.Office.Interop.PowerPoint.Table t = null;
            Cell cl = null;
            Shape clShp = null;
            try
            {
                t = shpDst.Table;
                cl = t.Cell(row, column);
                clShp = cl.Shape;
                SetCell(clShp, clShpSrc);
            }
            catch { }
            finally
            {
                if (clShp != null) Marshal.ReleaseComObject(clShp);
                if (cl != null) Marshal.ReleaseComObject(cl);
                if (t != null) Marshal.ReleaseComObject(t);
            }
        }

        /// <summary>
        /// Copies text first, then the fill, choosing the copy method from the source fill type.
        /// Gradient, texture, pattern and picture fills each have their own handler. Any other
        /// type, such as solid, only copies the fore color, and only when its RGB differs.
        /// </summary>
        private void SetCell(Shape clShp, Shape clShpSrc)
        {
            SetCellText(clShp, clShpSrc);
            FillFormat fm = null;
            ColorFormat fcf = null;
            FillFormat ffm = null;
            ColorFormat ffcf = null;
            try
            {
                fm = clShpSrc.Fill;
                fcf = fm.ForeColor;
                ffm = clShp.Fill;
                ffcf = ffm.ForeColor;
                if (fm.Type == MsoFillType.msoFillGradient)
                {
                    SetCellGradient(clShp, clShpSrc);
                }
                else if (fm.Type == MsoFillType.msoFillTextured)
                {
                    SetCellTexture(clShp, clShpSrc);
                }
                else if (fm.Type == MsoFillType.msoFillPatterned)
                {
                    SetCellPattern(clShp, clShpSrc);
                }
                else if (fm.Type == MsoFillType.msoFillPicture)
                {
                    SetCellPicture(clShp, clShpSrc);
                }
                else
                {
                    if (ffcf.RGB != fcf.RGB)
                    {
                        telteZo.Helpers.FormatHelpers.CopyColor(fcf, ffcf);
                    }
                }
            }
            catch (Exception ex) { UiHelpers.LogError(ex); }
            finally
            {
                if (ffcf != null) Marshal.ReleaseComObject(ffcf);
                if (ffm != null) Marshal.ReleaseComObject(ffm);
                if (fcf != null) Marshal.ReleaseComObject(fcf);
                if (fm != null) Marshal.ReleaseComObject(fm);
            }
        }



        private void SetCellColor(Shape clShp, Shape clShpSrc)
        {
            FillFormat fm = null;
            ColorFormat fcf = null;
            FillFormat ffm = null;
            ColorFormat ffcf = null;
            try
            {
                fm = clShpSrc.Fill;
                fcf = fm.ForeColor;
                ffm = clShp.Fill;
                ffcf = ffm.ForeColor;
                if (ffcf.RGB != fcf.RGB)
                {
                    telteZo.Helpers.FormatHelpers.CopyColor(fcf, ffcf);
                }
            }
            catch { }
            finally
            {
                if (ffcf != null) Marshal.ReleaseComObject(ffcf);
                if (ffm != null) Marshal.ReleaseComObject(ffm);
                if (fcf != null) Marshal.ReleaseComObject(fcf);
                if (fm != null) Marshal.ReleaseComObject(fm);
            }
        }

        /// <summary>
        /// Reproduces the source's gradient fill on the destination. One-color and preset gradients
        /// are rebuilt by a single call. Two-color and multi-color gradients are rebuilt stop by
        /// stop. Gradients from the center or a corner, and mixed styles whose angle cannot be
        /// applied, increment gradientErrors and leave the method early.
        /// </summary>
        private void SetCellGradient(Shape clShp, Shape clShpSrc)
        {
            FillFormat fm = null;
            ColorFormat fcf = null;
            FillFormat ffm = null;
            ColorFormat ffcf = null;
            ColorFormat fbcf = null;
            ColorFormat fbfc = null;
            try
            {
                fm = clShpSrc.Fill;
                ffm = clShp.Fill;
                fcf = fm.ForeColor;
                ffcf = ffm.ForeColor;
                fbcf = fm.BackColor;
                fbfc = ffm.BackColor;
                if (fm.Type == MsoFillType.msoFillGradient)
                {
                    MsoGradientStyle fms = fm.GradientStyle;
                    int fmv = fm.GradientVariant;
                    MsoGradientStyle ffms = ffm.GradientStyle;
                    int ffmv = ffm.GradientVariant;
                    if (fm.GradientColorType == MsoGradientColorType.msoGradientOneColor)
                    {
                        ffm.OneColorGradient(fms, fmv, fm.GradientDegree);
                    }
                    else if (fm.GradientColorType == MsoGradientColorType.msoGradientTwoColors || fm.GradientColorType == MsoGradientColorType.msoGradientMultiColor)
                    {
                        // The source stops are first copied into GradientStopProp values, so each
                        // source COM stop can be released before the destination gradient is
                        // built.
                        List<GradientStopProp> fmgs = new List<GradientStopProp>();
                        GradientStops stpsFm = fm.GradientStops;
                        try
                        {
                            int i = 0;
                            foreach (GradientStop stpFm in stpsFm)
                            {
                                fmgs.Add(new GradientStopProp(
                                    stpFm.Color.RGB,
                                    stpFm.Position,
                                    stpFm.Transparency,
                                    i, stpFm.Color.Brightness
                                    ));
                                i++;
                                Marshal.ReleaseComObject(stpFm);
                            }
                        }
                        catch { }
                        Marshal.ReleaseComObject(stpsFm);
                        if (fms == MsoGradientStyle.msoGradientFromCenter || fms == MsoGradientStyle.msoGradientFromCorner)
                        {
                            gradientErrors++;
                            return; //not supported
                        }
                        else if (fms != MsoGradientStyle.msoGradientMixed)
                        {
                            ffm.TwoColorGradient(fms, fmv);
                        }
                        else
                        {
                            try
                            {
                                float angle = fm.GradientAngle;
                                // A mixed style has no single preset, so a vertical two-color
                                // gradient is created first and the source's angle is then applied
                                // to it.
                                ffm.TwoColorGradient(MsoGradientStyle.msoGradientVertical, 1);
                                ffm.GradientAngle = fm.GradientAngle;
                            }
                            catch
                            {
                                //not supported
                                gradientErrors++;
                                return;
                            }
                        }
                        // TwoColorGradient leaves the destination with two stops. The fore and
                        // back colors are set to match the source's before the stops are adjusted.
                        ffcf.RGB = fcf.RGB;
                        fbfc.RGB = fbcf.RGB;
                        GradientStops stpsFfm = ffm.GradientStops;
                        for (int i = 0; i < fmgs.Count; i++)
                        {
                            GradientStopProp gsp = fmgs[i];
                            int rgb = gsp.RGB;
                            string hex = telteZo.Helpers.ColorHelpers.ToHtml(rgb);
                            float position = gsp.Position;
                            float transparency = gsp.Transparency;
                            // The first and last source stops map onto the destination's existing
                            // two stops. Their colours go through ForeColor and BackColor, and
                            // their position and transparency are set on stops i + 1. Each middle
                            // stop is inserted at index i + 1 ahead of the end stop. For example,
                            // with three source stops: i = 0 sets stop 1, i = 1 inserts a new stop
                            // 2, and i = 2 then finds the original end stop at index 3.
                            if (i == 0 || i == fmgs.Count - 1)
                            {
                                ColorFormat cf = i == 0 ? ffm.ForeColor : ffm.BackColor;
                                telteZo.Helpers.FormatHelpers.AssignColor(cf, hex);
                                Marshal.ReleaseComObject(cf);
                                GradientStop stpff = stpsFfm[i + 1];
                                stpff.Position = position;
                                stpff.Transparency = transparency;
                                Marshal.ReleaseComObject(stpff);
                            }
                            else
                            {
                                stpsFfm.Insert(rgb, position, transparency, i + 1);
                            }
                        }
                        Marshal.ReleaseComObject(stpsFfm);

                    }
                    else if (fm.GradientColorType == MsoGradientColorType.msoGradientPresetColors)
                    {
                        ffm.PresetGradient(fms, fmv, fm.PresetGradientType);
                    }
                }
            }
            catch (Exception ex) { UiHelpers.LogError(ex); }
            finally
            {
                if (ffm != null) Marshal.ReleaseComObject(ffm);
                if (fm != null) Marshal.ReleaseComObject(fm);
                if (fcf != null) Marshal.ReleaseComObject(fcf);
                if (ffcf != null) Marshal.ReleaseComObject(ffcf);
                if (fbcf != null) Marshal.ReleaseComObject(fbcf);
                if (fbfc != null) Marshal.ReleaseComObject(fbfc);
            }
        }


        /// <summary>
        /// Handles only textured source fills. Each one increments textureErrors.
        /// </summary>
        private void SetCellTexture(Shape clShp, Shape clShpSrc)
        {
            FillFormat fm = null;
            FillFormat ffm = null;
            try
            {
                fm = clShpSrc.Fill;
                if (fm.Type == MsoFillType.msoFillTextured)
                {
                    ffm = clShp.Fill;
                    if (fm.TextureType != MsoTextureType.msoTexturePreset)
                    {
                        MsoTextureType textureType = fm.TextureType;
                    }
                    textureErrors++;
                }
            }
            catch (Exception ex) { UiHelpers.LogError(ex); }
            finally
            {
                if (ffm != null) Marshal.ReleaseComObject(ffm);
                if (fm != null) Marshal.ReleaseComObject(fm);
            }
        }



        /// <summary>
        /// Applies the source pattern only when it differs from the destination's. The back color
        /// is copied before the first Patterned call. Back and fore colors are copied again before
        /// the second call.
        /// </summary>
        private void SetCellPattern(Shape clShp, Shape clShpSrc)
        {
            FillFormat fm = null;
            FillFormat ffm = null;
            ColorFormat fcf = null;
            ColorFormat ffcf = null;
            ColorFormat fbcf = null;
            ColorFormat fbfc = null;
            try
            {
                fm = clShpSrc.Fill;
                ffm = clShp.Fill;
                fcf = fm.ForeColor;
                ffcf = ffm.ForeColor;
                fbcf = fm.BackColor;
                fbfc = ffm.BackColor;
                if (fm.Type == MsoFillType.msoFillPatterned)
                {
                    MsoPatternType mptfm = fm.Pattern;
                    if (ffm.Pattern != mptfm)
                    {
                        fbfc.RGB = fbcf.RGB;
                        ffm.Patterned(mptfm);

                        fbfc.RGB = fbcf.RGB;
                        ffcf.RGB = fcf.RGB;
                        ffm.Patterned(mptfm);
                    }
                }
            }
            catch (Exception ex) { UiHelpers.LogError(ex); }
            finally
            {
                if (ffm != null) Marshal.ReleaseComObject(ffm);
                if (fm != null) Marshal.ReleaseComObject(fm);
                if (fcf != null) Marshal.ReleaseComObject(fcf);
                if (ffcf != null) Marshal.ReleaseComObject(ffcf);
                if (fbcf != null) Marshal.ReleaseComObject(fbcf);
                if (fbfc != null) Marshal.ReleaseComObject(fbfc);
            }
        }



        /// <summary>
        /// Counts a picture fill in pictureErrors. There is no catch block here, so an exception
        /// goes to SetCell, which logs it.
        /// </summary>
        private void SetCellPicture(Shape clShp, Shape clShpSrc)
        {
            FillFormat fm = null;
            FillFormat ffm = null;
            try
            {
                fm = clShpSrc.Fill;
                ffm = clShp.Fill;
                if (fm.Type == MsoFillType.msoFillPicture)
                {
                    pictureErrors++; //picture is not supported
                }
            }
            finally
            {
                if (ffm != null) Marshal.ReleaseComObject(ffm);
                if (fm != null) Marshal.ReleaseComObject(fm);
            }
        }

        /// <summary>
        /// Replaces the destination text with the source text. The existing text is deleted first,
        /// so a source with no text leaves the destination cell empty. Text formatting is copied
        /// only when the source has text. Errors are swallowed.
        /// </summary>
        private void SetCellText(Shape clShp, Shape clShpSrc)
        {
            Microsoft.Office.Interop.PowerPoint.TextFrame2 txtSrc = null;
            Microsoft.Office.Core.TextRange2 rngSrc = null;
            Microsoft.Office.Interop.PowerPoint.TextFrame2 txt = null;
            Microsoft.Office.Core.TextRange2 rng = null;
            try
            {
                txtSrc = clShpSrc.TextFrame2;
                txt = clShp.TextFrame2;
                rng = txt.TextRange;
                if (txt.HasText == MsoTriState.msoTrue)
                {
                    rng.Delete();
                }
                if (txtSrc.HasText == MsoTriState.msoTrue)
                {
                    rngSrc = txtSrc.TextRange;
                    rng.Text = rngSrc.Text;
                    telteZo.Helpers.FormatHelpers.CopyPasteTextFormats(clShpSrc, clShp);
                }
            }
            catch { }
            finally
            {
                if (rngSrc != null) Marshal.ReleaseComObject(rngSrc);
                if (txtSrc != null) Marshal.ReleaseComObject(txtSrc);
                if (rng != null) Marshal.ReleaseComObject(rng);
                if (txt != null) Marshal.ReleaseComObject(txt);
            }
        }
    }
}
