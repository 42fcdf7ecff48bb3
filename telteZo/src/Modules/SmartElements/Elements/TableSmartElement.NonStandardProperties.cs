/*
 * Keeps a PowerPoint table's per-cell formatting and hyperlink bookkeeping in step with cells that
 * are copied, swapped, transposed or mirrored. The wrapper methods look up a 1-based (row, column)
 * cell of this.Shape.Table and pass its shape to an overload that takes Shape arguments. The Reset
 * methods re-key the POINT-indexed colour, gradient, texture, pattern, picture, border and
 * hyperlink collections so that each value follows its cell to the new position. A POINT holds the
 * row in X and the column in Y. COM objects obtained in a method are released in finally blocks,
 * in reverse order of acquisition, and most methods catch their exceptions instead of passing them
 * on.
 */
using DevExpress.XtraEditors;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using telteZo.Helpers;
using System.IO.Compression;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using telteZo.Modules.Presentation;
using Svg;
using telteZo.Modules.SmartElements;
using System.Xml.Linq;

namespace telteZo.Modules.SmartElements.Elements
{
    public partial class TableSmartElement : SmartElement
    {
        /// <summary>
        /// Replaces the destination cell's text with the source's plain string only, because just
        /// the Text property is assigned. Run formatting on the source is not carried over. If the
        /// source has no text, the destination is left empty. Any COM error is swallowed, and the
        /// finally releases whichever of the four text objects were obtained before the failure.
        /// </summary>
        private void SetCellTextNoFormat(Shape clShp, Shape clShpSrc)
        {
            TextFrame2 tfSrc = null;
            Microsoft.Office.Core.TextRange2 tfrSrc = null;
            TextFrame2 tfDst = null;
            Microsoft.Office.Core.TextRange2 tfrDst = null;

            try
            {
                tfSrc = clShpSrc.TextFrame2;
                tfDst = clShp.TextFrame2;
                tfrDst = tfDst.TextRange;
                // The delete runs only when there is text, so an already empty destination is left
                // alone.
                if (tfDst.HasText == Microsoft.Office.Core.MsoTriState.msoTrue)
                {
                    tfrDst.Delete();
                }
                if (tfSrc.HasText == Microsoft.Office.Core.MsoTriState.msoTrue)
                {
                    tfrSrc = tfSrc.TextRange;
                    tfrDst.Text = tfrSrc.Text;
                }
            }
            catch { }
            finally
            {
                if (tfrSrc != null) Marshal.ReleaseComObject(tfrSrc);
                if (tfSrc != null) Marshal.ReleaseComObject(tfSrc);
                if (tfrDst != null) Marshal.ReleaseComObject(tfrDst);
                if (tfDst != null) Marshal.ReleaseComObject(tfDst);
            }
        }

        /// <summary>
        /// Writes a single space into cell (i, j) when its text is null or empty, so after a
        /// successful call the cell's Text is never empty. The table belongs to the caller and is
        /// not released here; only the cell, shape, frame and range obtained in this method are
        /// released.
        /// </summary>
        private void SetCellTextNoNull(Table tbl, int i, int j)
        {
            Cell cl = null;
            Shape cShp = null;
            TextFrame2 tf = null;
            Microsoft.Office.Core.TextRange2 tfr = null;
            try
            {
                cl = tbl.Cell(i, j);
                cShp = cl.Shape;
                tf = cShp.TextFrame2;
                tfr = tf.TextRange;
                if (String.IsNullOrEmpty(tfr.Text))
                {
                    tfr.Delete();
                    tfr.Text = " ";
                }
            }
            catch { }
            finally
            {
                if (tfr != null) Marshal.ReleaseComObject(tfr);
                if (tf != null) Marshal.ReleaseComObject(tf);
                if (cShp != null) Marshal.ReleaseComObject(cShp);
                if (cl != null) Marshal.ReleaseComObject(cl);
            }
        }

        /// <summary>
        /// Looks up cell (row, column) of this table and passes its shape, with the same source, to
        /// the Shape overload of SetCellText. Any error from the lookup or the overload is
        /// swallowed, and the table, cell and shape are released afterwards.
        /// </summary>
        private void SetCellText(int row, int column, Shape clShpSrc)
        {
            Table tbl = null;
            Cell clDst = null;
            Shape clShp = null;
            try
            {
                tbl = this.Shape.Table;
                clDst = tbl.Cell(row, column);
                clShp = clDst.Shape;
                SetCellText(clShp, clShpSrc);
            }
            catch { }
            finally
            {
                if (clShp != null) Marshal.ReleaseComObject(clShp);
                if (clDst != null) Marshal.ReleaseComObject(clDst);
                if (tbl != null) Marshal.ReleaseComObject(tbl);
            }
        }
        /// <summary>
        /// Same lookup-and-delegate wrapper as SetCellText, here for the Shape overload of
        /// SetCellColor, and errors are likewise swallowed.
        /// </summary>
        private void SetCellColor(int row, int column, Shape clShpSrc)
        {
            Table tbl = null;
            Cell clDst = null;
            Shape clShp = null;
            try
            {
                tbl = this.Shape.Table;
                clDst = tbl.Cell(row, column);
                clShp = clDst.Shape;
                SetCellColor(clShp, clShpSrc);
            }
            catch { }
            finally
            {
                if (clShp != null) Marshal.ReleaseComObject(clShp);
                if (clDst != null) Marshal.ReleaseComObject(clDst);
                if (tbl != null) Marshal.ReleaseComObject(tbl);
            }
        }
        /// <summary>
        /// Same wrapper for gradients, but it has no catch. A bad index, or a failure inside the
        /// overload, reaches the caller once the finally has released the table, cell and shape.
        /// </summary>
        private void SetCellGradient(int row, int column, Shape clShpSrc)
        {
            Table tbl = null;
            Cell clDst = null;
            Shape clShp = null;
            try
            {
                tbl = this.Shape.Table;
                clDst = tbl.Cell(row, column);
                clShp = clDst.Shape;
                SetCellGradient(clShp, clShpSrc);
            }
            finally
            {
                if (clShp != null) Marshal.ReleaseComObject(clShp);
                if (clDst != null) Marshal.ReleaseComObject(clDst);
                if (tbl != null) Marshal.ReleaseComObject(tbl);
            }
        }
        /// <summary>
        /// Texture wrapper, which also has no catch, so exceptions reach the caller after the COM
        /// objects are released.
        /// </summary>
        private void SetCellTexture(int row, int column, Shape clShpSrc)
        {
            Table tbl = null;
            Cell clDst = null;
            Shape clShp = null;
            try
            {
                tbl = this.Shape.Table;
                clDst = tbl.Cell(row, column);
                clShp = clDst.Shape;
                SetCellTexture(clShp, clShpSrc);
            }
            finally
            {
                if (clShp != null) Marshal.ReleaseComObject(clShp);
                if (clDst != null) Marshal.ReleaseComObject(clDst);
                if (tbl != null) Marshal.ReleaseComObject(tbl);
            }
        }
        /// <summary>
        /// Pattern wrapper; like the colour and text wrappers, it swallows errors.
        /// </summary>
        private void SetCellPattern(int row, int column, Shape clShpSrc)
        {
            Table tbl = null;
            Cell clDst = null;
            Shape clShp = null;
            try
            {
                tbl = this.Shape.Table;
                clDst = tbl.Cell(row, column);
                clShp = clDst.Shape;
                SetCellPattern(clShp, clShpSrc);
            }
            catch { }
            finally
            {
                if (clShp != null) Marshal.ReleaseComObject(clShp);
                if (clDst != null) Marshal.ReleaseComObject(clDst);
                if (tbl != null) Marshal.ReleaseComObject(tbl);
            }
        }
        /// <summary>
        /// Picture wrapper with no catch, so failures reach the caller after the COM objects are
        /// released.
        /// </summary>
        private void SetCellPicture(int row, int column, Shape clShpSrc)
        {
            Table tbl = null;
            Cell clDst = null;
            Shape clShp = null;
            try
            {
                tbl = this.Shape.Table;
                clDst = tbl.Cell(row, column);
                clShp = clDst.Shape;
                SetCellPicture(clShp, clShpSrc);
            }
            finally
            {
                if (clShp != null) Marshal.ReleaseComObject(clShp);
                if (clDst != null) Marshal.ReleaseComObject(clDst);
                if (tbl != null) Marshal.ReleaseComObject(tbl);
            }
        }

        /// <summary>
        /// Wraps the single row in a list so that GetCells can serve a one-row request.
        /// </summary>
        private List<Shape> GetRowCells(int row, List<int> columns)
        {
            List<int> rows = new List<int>();
            rows.Add(row);
            return GetCells(rows, columns);
        }

        /// <summary>
        /// Writes the shapes into row row of shpDst at columns 1, 2, 3… in list order, whatever
        /// columns they were read from. For example, shapes taken from columns {2, 4} land in
        /// columns 1 and 2. Each source shape is released right after SetCell, so the caller must
        /// not use the list's shapes afterwards.
        /// </summary>
        private void SetRowCells(Shape shpDst, int row, List<Shape> cells)
        {
            int r = row;
            int i = 1;
            foreach (Shape clShp in cells)
            {
                SetCell(shpDst, r, i, clShp);
                Marshal.ReleaseComObject(clShp);
                i++;
            }
        }

        /// <summary>
        /// Text counterpart of GetRowCells; it routes a one-row request through GetTexts.
        /// </summary>
        private List<string> GetRowTexts(int row, List<int> columns)
        {
            List<int> rows = new List<int>();
            rows.Add(row);
            return GetTexts(rows, columns);
        }

        /// <summary>
        /// Returns 1..n for a table with n columns, for example {1, 2, 3} for three columns. If the
        /// table or its columns can't be read, the list comes back empty.
        /// </summary>
        public List<int> GetAllColumns()
        {
            List<int> columns = new List<int>();
            Table tbl = null;
            Columns cls = null;
            try
            {
                tbl = this.Shape.Table;
                cls = tbl.Columns;
                for (int j = 1; j <= cls.Count; j++)
                {
                    columns.Add(j);
                }
            }
            catch { }
            finally
            {
                if (cls != null) Marshal.ReleaseComObject(cls);
                if (tbl != null) Marshal.ReleaseComObject(tbl);
            }
            return columns;
        }

        /// <summary>
        /// Rebuilds the map so the value at the i-th key (in the dictionary's enumeration order)
        /// moves to points[i]. Precondition: points has no more entries than cellsProp, or oldKeys[i]
        /// throws, and points holds no duplicates, or Add throws. Extra source entries beyond
        /// points.Count are dropped.
        /// </summary>
        private void ResetNoStandardProp(ref Dictionary<POINT, ColorProp> cellsProp, List<POINT> points)
        {
            Dictionary<POINT, ColorProp> cellsPropNew = new Dictionary<POINT, ColorProp>();
            List<POINT> oldKeys = cellsProp.Keys.ToList();
            int i = 0;
            foreach (POINT point in points)
            {
                // Pairing depends on the order of Keys. For example, keys enumerated as (1,1),
                // (1,2) with points {(2,1), (2,2)} move their values to (2,1) and (2,2).
                cellsPropNew.Add(point, cellsProp[oldKeys[i]]);
                i++;
            }
            // The ref variable is pointed at a fresh dictionary, and the original instance is not
            // edited, so any other reference to it keeps the old keys.
            cellsProp = new Dictionary<POINT, ColorProp>();
            foreach (POINT key in cellsPropNew.Keys)
                cellsProp.Add(key, cellsPropNew[key]);
        }

        /// <summary>
        /// Hyperlink counterpart of the list-based ResetNoStandardProp: the value at the i-th key
        /// in enumeration order moves to points[i]. If points has more items than the dictionary,
        /// oldKeys[i] throws; duplicates in points make Add throw; surplus dictionary entries are
        /// dropped.
        /// </summary>
        private void ResetHyperlinks(ref Dictionary<POINT, HyperlinkIdent> hyperlinksIdentity, List<POINT> points)
        {
            Dictionary<POINT, HyperlinkIdent> hyperlinksIdentityNew = new Dictionary<POINT, HyperlinkIdent>();
            List<POINT> oldKeys = hyperlinksIdentity.Keys.ToList();
            int i = 0;
            foreach (POINT point in points)
            {
                hyperlinksIdentityNew.Add(point, hyperlinksIdentity[oldKeys[i]]);
                i++;
            }
            hyperlinksIdentity = new Dictionary<POINT, HyperlinkIdent>();
            foreach (POINT key in hyperlinksIdentityNew.Keys)
                hyperlinksIdentity.Add(key, hyperlinksIdentityNew[key]);
        }

        /// <summary>
        /// Moves an entry to row index + offX when its row appears in rows at position index and
        /// its column is in UpdateColumns; every other entry keeps its key. For example, rows = {5,
        /// 3} with offX = 2 gives (5,c) → (2,c) and (3,c) → (3,c) for each such column c. If a
        /// moved key lands on another entry's key, Add throws, and nothing here catches it.
        /// </summary>
        private void ResetNoStandardProp(ref Dictionary<POINT, ColorProp> cellsProp, List<int> rows, int offX)
        {
            Dictionary<POINT, ColorProp> cellsPropNew = new Dictionary<POINT, ColorProp>();
            foreach (POINT key in cellsProp.Keys)
            {
                bool isMoved = false;
                // The first matching position wins, so a row listed twice in rows only ever uses
                // its first index.
                for (int index = 0; index < rows.Count; index++)
                {
                    int newRow = index + offX;
                    if (rows[index] == key.X && UpdateColumns.Contains(key.Y))
                    {
                        cellsPropNew.Add(new POINT(newRow, key.Y), cellsProp[key]);
                        isMoved = true;
                        break;
                    }
                }
                if (!isMoved)
                {
                    cellsPropNew.Add(new POINT(key.X, key.Y), cellsProp[key]);
                }
            }
            // The caller's variable is replaced with a new dictionary rather than the old one
            // being edited in place.
            cellsProp = new Dictionary<POINT, ColorProp>();
            foreach (POINT key in cellsPropNew.Keys)
                cellsProp.Add(key, cellsPropNew[key]);
        }

        /// <summary>
        /// List version of the row move for position-only collections. Because a list accepts
        /// duplicates, two points that end up on the same cell are both kept instead of throwing.
        /// </summary>
        private void ResetNoStandardPoints(ref List<POINT> cellsProp, List<int> rows, int offX)
        {
            List<POINT> cellsPropNew = new List<POINT>();
            foreach (POINT key in cellsProp)
            {
                bool isMoved = false;
                for (int index = 0; index < rows.Count; index++)
                {
                    int newRow = index + offX;
                    if (rows[index] == key.X && UpdateColumns.Contains(key.Y))
                    {
                        cellsPropNew.Add(new POINT(newRow, key.Y));
                        isMoved = true;
                        break;
                    }
                }
                if (!isMoved)
                {
                    cellsPropNew.Add(new POINT(key.X, key.Y));
                }
            }
            cellsProp = new List<POINT>();
            foreach (POINT key in cellsPropNew)
                cellsProp.Add(key);
        }

        /// <summary>
        /// Hyperlink version of the row move, with the same matching, first-match and duplicate-key
        /// rules as the ColorProp overload.
        /// </summary>
        private void ResetHyperlinks(ref Dictionary<POINT, HyperlinkIdent> hyperlinksIdentity, List<int> rows, int offX)
        {
            Dictionary<POINT, HyperlinkIdent> hyperlinksIdentityNew = new Dictionary<POINT, HyperlinkIdent>();
            foreach (POINT key in hyperlinksIdentity.Keys)
            {
                bool isMoved = false;
                for (int index = 0; index < rows.Count; index++)
                {
                    int newRow = index + offX;
                    if (rows[index] == key.X && UpdateColumns.Contains(key.Y))
                    {
                        hyperlinksIdentityNew.Add(new POINT(newRow, key.Y), hyperlinksIdentity[key]);
                        isMoved = true;
                        break;
                    }
                }
                if (!isMoved)
                {
                    hyperlinksIdentityNew.Add(new POINT(key.X, key.Y), hyperlinksIdentity[key]);
                }
            }
            hyperlinksIdentity = new Dictionary<POINT, HyperlinkIdent>();
            foreach (POINT key in hyperlinksIdentityNew.Keys)
                hyperlinksIdentity.Add(key, hyperlinksIdentityNew[key]);
        }

        /// <summary>
        /// Swaps rows row and otherRow in every point and leaves the rest as they are; e.g. row = 2, otherRow = 4
        /// turns (2,3) into (4,3) and (4,1) into (2,1). If row == otherRow nothing changes.
        /// </summary>
        private List<POINT> ResetRowPoints(List<POINT> points, int row, int otherRow)
        {
            List<POINT> swappedPoints = new List<POINT>();
            foreach (POINT key in points)
            {
                // The row test comes first, so when row equals otherRow a matching point maps to
                // itself.
                if (key.X == row)
                {
                    swappedPoints.Add(new POINT(otherRow, key.Y));
                }
                else if (key.X == otherRow)
                {
                    swappedPoints.Add(new POINT(row, key.Y));
                }
                else
                {
                    swappedPoints.Add(key);
                }
            }
            return swappedPoints;
        }

        /// <summary>
        /// Column counterpart of ResetRowPoints: swaps columns column and otherColumn in every point.
        /// </summary>
        private List<POINT> ResetColumnPoints(List<POINT> points, int column, int otherColumn)
        {
            List<POINT> swappedPoints = new List<POINT>();
            foreach (POINT key in points)
            {
                if (key.Y == column)
                {
                    swappedPoints.Add(new POINT(key.X, otherColumn));
                }
                else if (key.Y == otherColumn)
                {
                    swappedPoints.Add(new POINT(key.X, column));
                }
                else
                {
                    swappedPoints.Add(key);
                }
            }
            return swappedPoints;
        }

        /// <summary>
        /// Returns a copy of the list with the items at 1-based positions firstPosition and secondPosition swapped; e.g.
        /// {7,8,9} with firstPosition = 1, secondPosition = 3 gives {9,8,7}. Both indexes must be in 1..Count, or the
        /// indexer throws.
        /// </summary>
        private List<int> ResetColumnsOrRows(List<int> points, int firstPosition, int secondPosition)
        {
            List<int> swappedItems = new List<int>();
            // Walks positions 1..Count and, at either of the two positions, takes the value from
            // the partner position. When firstPosition equals secondPosition, the first branch
            // fires and reads the item's own value back, so the list is unchanged.
            for (int pt = 1; pt <= points.Count; pt++)
            {
                if (pt == firstPosition)
                {
                    swappedItems.Add(points[secondPosition - 1]);
                }
                else if (pt == secondPosition)
                {
                    swappedItems.Add(points[firstPosition - 1]);
                }
                else
                {
                    swappedItems.Add(points[pt - 1]);
                }
            }
            return swappedItems;
        }

        /// <summary>
        /// Drops colour overrides whose RGB equals the standard colour at the same point, keeping
        /// only real differences. A point missing from cellsColorStandard makes the indexer throw
        /// KeyNotFoundException, which is logged. Because the field is reassigned only after the
        /// loop, a failure leaves cellsColorNoStandard unchanged.
        /// </summary>
        private void AdjustCellsNoStandard()
        {
            try
            {
                Dictionary<POINT, ColorProp> clrDicNoStandardCopy = new Dictionary<POINT, ColorProp>();
                List<POINT> pts = cellsColorNoStandard.Keys.ToList();
                foreach (POINT i in pts)
                {
                    if (cellsColorNoStandard[i].RGB != cellsColorStandard[i].RGB)
                    {
                        clrDicNoStandardCopy.Add(i, cellsColorNoStandard[i]);
                    }
                }
                cellsColorNoStandard = new Dictionary<POINT, ColorProp>();
                foreach (POINT key in clrDicNoStandardCopy.Keys)
                    cellsColorNoStandard.Add(key, clrDicNoStandardCopy[key]);
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        /// <summary>
        /// Transpose swaps row and column; any other act mirrors the column within csCount columns.
        /// For example, with csCount = 4, (2,1) becomes (2,4) and (2,3) becomes (2,2). csCount is
        /// read only in the mirror case.
        /// </summary>
        private void ResetNoStandardPoints(ref List<POINT> points, Act act, int csCount)
        {
            List<POINT> pointsDic = new List<POINT>();
            foreach (POINT key in points)
            {
                //Да редиме цветове не по стандарт в транспонирани матрици или в други размествания
                POINT pt;
                if (act == Act.Transpose)
                {
                    pt = new POINT(key.Y, key.X);
                }
                else
                {
                    pt = new POINT(key.X, csCount - key.Y + 1); //row, m - col
                }
                pointsDic.Add(pt);
            }
            // The caller's list variable is replaced rather than the original list edited.
            points = new List<POINT>();
            foreach (POINT key in pointsDic)
                points.Add(key);
        }

        /// <summary>
        /// Remaps every non-standard collection for a transpose or a column mirror, using the
        /// table's current column count. Both mappings are one-to-one, so distinct source keys
        /// never collide in Add. Errors are swallowed after the steps already done, so a failure in
        /// the border pass leaves colours and point lists remapped but borders not.
        /// </summary>
        private void ResetNoStandardProp(Act act)
        {
            Table tbl = null;
            Columns cls = null;
            try
            {
                tbl = this.Shape.Table;
                cls = tbl.Columns;
                Dictionary<POINT, ColorProp> clrDicNoStandardCopy = new Dictionary<POINT, ColorProp>();
                List<POINT> pts = cellsColorNoStandard.Keys.ToList();
                Dictionary<POINT, BordersProps> bordersCopy = new Dictionary<POINT, BordersProps>();
                foreach (POINT i in pts)
                {
                    //Да редиме цветове не по стандарт в транспонирани матрици или в други размествания
                    POINT pt;
                    // Transpose example: (2,3) becomes (3,2). Mirror example with 5 columns: (2,1)
                    // becomes (2,5).
                    if (act == Act.Transpose)
                    {
                        pt = new POINT(i.Y, i.X);
                    }
                    else
                    {
                        pt = new POINT(i.X, cls.Count - i.Y + 1); //row, m - col
                    }
                    clrDicNoStandardCopy.Add(pt, cellsColorNoStandard[i]);
                }
                cellsColorNoStandard = new Dictionary<POINT, ColorProp>();
                foreach (POINT key in clrDicNoStandardCopy.Keys)
                    cellsColorNoStandard.Add(key, clrDicNoStandardCopy[key]);

                //По същия начин обхождане и за градиенти...
                ResetNoStandardPoints(ref cellsGradientNoStandard, act, cls.Count);
                ResetNoStandardPoints(ref cellsTextureNoStandard, act, cls.Count);
                ResetNoStandardPoints(ref cellsPatternNoStandard, act, cls.Count);
                ResetNoStandardPoints(ref cellsPictureNoStandard, act, cls.Count);

                // Borders are re-keyed first and then have their sides rotated, because a moved
                // cell's own edges also change orientation.
                bordersCopy = new Dictionary<POINT, BordersProps>();
                foreach (POINT i in cellsBorders.Keys.ToList<POINT>())
                {
                    POINT pt;
                    if (act == Act.Transpose)
                    {
                        pt = new POINT(i.Y, i.X);
                    }
                    else
                    {
                        pt = new POINT(i.X, cls.Count - i.Y + 1); //row, m - col
                    }
                    bordersCopy.Add(pt, cellsBorders[i]);
                }
                cellsBorders = new Dictionary<POINT, BordersProps>();
                foreach (POINT key in bordersCopy.Keys)
                    cellsBorders.Add(key, bordersCopy[key]);
                // The clone holds the new sides computed from the unchanged originals. Assigning
                // directly would read a side already overwritten: setting Left from Right and then
                // Right from Left would leave both equal to the old Right.
                foreach (POINT i in cellsBorders.Keys.ToList<POINT>())
                {
                    BordersProps clone = (BordersProps)cellsBorders[i].Clone();
                    if (act == Act.Transpose)
                    {
                        // In a transpose, Top becomes Left, Bottom becomes Right and vice versa;
                        // the diagonals are copied from the clone unchanged.
                        clone.Left = cellsBorders[i].Top;
                        clone.Right = cellsBorders[i].Bottom;
                        clone.Top = cellsBorders[i].Left;
                        clone.Bottom = cellsBorders[i].Right;
                    }
                    else
                    {
                        // In a mirror, Left and Right swap and the two diagonals swap, while Top
                        // and Bottom stay.
                        clone.Left = cellsBorders[i].Right;
                        clone.Right = cellsBorders[i].Left;
                        clone.DiagonalDown = cellsBorders[i].DiagonalUp;
                        clone.DiagonalUp = cellsBorders[i].DiagonalDown;
                    }
                    // The existing BordersProps instance is updated in place, so the dictionary
                    // keeps the same objects.
                    cellsBorders[i].Left = clone.Left;
                    cellsBorders[i].Right = clone.Right;
                    cellsBorders[i].Top = clone.Top;
                    cellsBorders[i].Bottom = clone.Bottom;
                    cellsBorders[i].DiagonalDown = clone.DiagonalDown;
                    cellsBorders[i].DiagonalUp = clone.DiagonalUp;
                }
            }
            catch { }
            finally
            {
                if (cls != null) Marshal.ReleaseComObject(cls);
                if (tbl != null) Marshal.ReleaseComObject(tbl);
            }
        }

        /// <summary>
        /// Applies the same transpose or mirror re-keying to cellsColorStandard. This keeps it
        /// aligned with cellsColorNoStandard, which AdjustCellsNoStandard compares against point by
        /// point.
        /// </summary>
        private void ResetStandardProp(Act act)
        {
            Table tbl = null;
            Columns cls = null;
            try
            {
                tbl = this.Shape.Table;
                cls = tbl.Columns;
                Dictionary<POINT, ColorProp> clrDicNoStandardCopy = new Dictionary<POINT, ColorProp>();
                List<POINT> pts = cellsColorStandard.Keys.ToList();
                foreach (POINT i in pts)
                {
                    POINT pt;
                    if (act == Act.Transpose)
                    {
                        pt = new POINT(i.Y, i.X);
                    }
                    else
                    {
                        pt = new POINT(i.X, cls.Count - i.Y + 1); //row, m - col
                    }
                    clrDicNoStandardCopy.Add(pt, cellsColorStandard[i]);
                }
                cellsColorStandard = new Dictionary<POINT, ColorProp>();
                foreach (POINT key in clrDicNoStandardCopy.Keys)
                    cellsColorStandard.Add(key, clrDicNoStandardCopy[key]);
            }
            catch { }
            finally
            {
                if (cls != null) Marshal.ReleaseComObject(cls);
                if (tbl != null) Marshal.ReleaseComObject(tbl);
            }
        }

        /// <summary>
        /// Hyperlink version of the transpose or mirror re-keying. If an error occurs, it is
        /// swallowed and hyperlinksIdentity keeps its old keys, because the field is assigned only
        /// after the loop completes.
        /// </summary>
        private void ResetHyperlinks(Act act)
        {
            Table tbl = null;
            Columns cls = null;
            try
            {
                tbl = this.Shape.Table;
                cls = tbl.Columns;
                Dictionary<POINT, HyperlinkIdent> hyperDicCopy = new Dictionary<POINT, HyperlinkIdent>();
                List<POINT> pts = hyperlinksIdentity.Keys.ToList();
                foreach (POINT i in pts)
                {
                    POINT pt;
                    if (act == Act.Transpose)
                    {
                        pt = new POINT(i.Y, i.X);
                    }
                    else
                    {
                        pt = new POINT(i.X, cls.Count - i.Y + 1); //row, m - col
                    }
                    hyperDicCopy.Add(pt, hyperlinksIdentity[i]);
                }
                hyperlinksIdentity = new Dictionary<POINT, HyperlinkIdent>();
                foreach (POINT key in hyperDicCopy.Keys)
                    hyperlinksIdentity.Add(key, hyperDicCopy[key]);
            }
            catch { }
            finally
            {
                if (cls != null) Marshal.ReleaseComObject(cls);
                if (tbl != null) Marshal.ReleaseComObject(tbl);
            }
        }
        /// <summary>
        /// Returns a remapped copy of points and leaves the input untouched. Only the mirror needs
        /// the column count, but the table is read in both cases. If that read fails, the swallowed
        /// exception leaves the result empty; a later failure leaves it partly filled.
        /// </summary>
        private List<POINT> ResetList(List<POINT> points, Act act)
        {
            Table tbl = null;
            Columns cls = null;
            List<POINT> newF = new List<POINT>();
            try
            {
                tbl = this.Shape.Table;
                cls = tbl.Columns;
                foreach (POINT i in points)
                {
                    POINT pt;
                    if (act == Act.Transpose)
                    {
                        pt = new POINT(i.Y, i.X);
                    }
                    else
                    {
                        pt = new POINT(i.X, cls.Count - i.Y + 1); //row, m - col
                    }
                    newF.Add(pt);
                }
            }
            catch { }
            finally
            {
                if (cls != null) Marshal.ReleaseComObject(cls);
                if (tbl != null) Marshal.ReleaseComObject(tbl);
            }
            return newF;
        }

        /// <summary>
        /// Groups the positions of cells whose bounding rectangle is in mergedRects, keyed by that
        /// rectangle. For example, a rectangle shared by (1,1) and (1,2) maps to {(1,1), (1,2)}.
        /// HasMergedOrSplitCells is called first and its result is discarded. Rectangles match only
        /// on exact float equality of Left, Top, Width and Height. The scan runs row by row, so
        /// each list is in row-major order.
        /// </summary>
        private Dictionary<RectangleF, List<POINT>> GetMergedCells()
        {
            HasMergedOrSplitCells();
            Dictionary<RectangleF, List<POINT>> points = new Dictionary<RectangleF, List<POINT>>();
            Table tbl = null;
            Columns cls = null;
            Rows rws = null;
            try
            {
                tbl = this.Shape.Table;
                cls = tbl.Columns;
                rws = tbl.Rows;
                for (int i = 1; i <= rws.Count; i++)
                {
                    for (int j = 1; j <= cls.Count; j++)
                    {
                        Cell cl = null;
                        Shape clShp = null;
                        // The per-cell try lets a failing cell be skipped while the scan continues
                        // with the next one.
                        try
                        {
                            cl = tbl.Cell(i, j);
                            clShp = cl.Shape;
                            RectangleF rect = new RectangleF(clShp.Left, clShp.Top, clShp.Width, clShp.Height);
                            if (mergedRects.Contains(rect))
                            {
                                if (!points.Keys.Contains(rect))
                                {
                                    List<POINT> pts = new List<POINT>();
                                    pts.Add(new POINT(i, j));
                                    points.Add(rect, pts);
                                }
                                else
                                {
                                    points[rect].Add(new POINT(i, j));
                                }
                            }
                        }
                        catch
                        {

                        }
                        finally
                        {
                            if (clShp != null) Marshal.ReleaseComObject(clShp);
                            if (cl != null) Marshal.ReleaseComObject(cl);
                        }
                    }
                }
            }
            catch { }
            finally
            {
                if (rws != null) Marshal.ReleaseComObject(rws);
                if (cls != null) Marshal.ReleaseComObject(cls);
                if (tbl != null) Marshal.ReleaseComObject(tbl);
            }
            return points;
        }
        /// <summary>
        /// Passes the cell's text range to the TextRange2 overload. The cell is owned by the caller
        /// and is not released here; only the shape, frame and range are.
        /// </summary>
        private void SetCellFont(Cell cl, FontStyle fnt)
        {
            Shape clShp = null;
            TextFrame2 tf = null;
            Microsoft.Office.Core.TextRange2 tfr = null;
            try
            {
                clShp = cl.Shape;
                tf = clShp.TextFrame2;
                tfr = tf.TextRange;
                SetCellFont(tfr, fnt);
            }
            catch { }
            finally
            {
                if (tfr != null) Marshal.ReleaseComObject(tfr);
                if (tf != null) Marshal.ReleaseComObject(tf);
                if (clShp != null) Marshal.ReleaseComObject(clShp);
            }
        }
    }
}
