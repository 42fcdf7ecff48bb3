/*
 * Computes and adjusts where the waterfall chart's difference arrows (CAGR, total, level and
 * line-value) sit inside the PowerPoint chart, working only from the names and bounds of the
 * chart's shapes. Shape names carry a prefix that marks the arrow kind and a suffix (the ext) that
 * marks the arrow; GetExt, GetIdent and GetDiffArrowType parse them. GetColumnsLocation and
 * GetColumnsLocationRaw reduce each column to its two end edges, with or without the total label.
 * GetCagrDiffArrowRect uses these to push a CAGR arrow away from columns and earlier arrows step
 * by step, and the total-arrow methods group arrows at the same level and move them. Whether a
 * position is vertical or horizontal depends on chartType being Column or Bar.
 */
using DevExpress.XtraEditors;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Helpers;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Chart = Microsoft.Office.Interop.PowerPoint.Chart;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace telteZo.Modules.WaterfallWizard
{
    public partial class Waterfall
    {
        /// <summary>
        /// Static, so one workbook reference is shared by every Waterfall instance.
        /// </summary>
        public static Workbook xlBook = null;

        /*
         * .Top  ↨
         * .Bottom
         * 
         * .Left ↔
         * .Right
         * 
         */

        public RectangleF GetCagrDiffArrowRect(string ext, List<string> cagrDiffArrows)
        {
            // Distance the arrow moves on each attempt; levelQ below grows by this amount per
            // iteration.
            var lvlDif = WaterfallHelpers.Zoom(2);

            PointF start = new PointF(), end = new PointF();
            RectangleF cagrLine1 = GetCagrRect(ext);

            // GetCagrRect can give a negative width or height, so the sign is kept to make the
            // 1-unit inset at the start and 2-unit inset at the end point inward along the line
            // whichever way it runs.
            int shiftHoriz = cagrLine1.Width > 0 ? 1 : -1;
            int shiftVert = cagrLine1.Height > 0 ? 1 : -1;

            if (chartType == ChartType.Column)
            {
                start = new PointF(cagrLine1.Left + shiftHoriz, cagrLine1.Top);
                end = new PointF(cagrLine1.Left + cagrLine1.Width - shiftHoriz * 2, cagrLine1.Top + cagrLine1.Height);
            }
            else
            {
                start = new PointF(cagrLine1.Left, cagrLine1.Top + shiftVert);
                end = new PointF(cagrLine1.Left + cagrLine1.Width, cagrLine1.Top + cagrLine1.Height - shiftVert * 2);
            }

            // Midpoint of the arrow line; the label box is centred here with the label shape's own
            // size, or is an empty rectangle when the label shape does not exist.
            float cy = start.Y + ((end.Y - start.Y) / 2);
            float cx = start.X + ((end.X - start.X) / 2);

            var lblShape = GetShape($"rendavo_wf_cagr_diff_lbl_{ext}", false); //area for straight line

            var lblRect = lblShape != null ? new RectangleF(cx - (lblShape.Width / 2), cy - (lblShape.Height / 2), lblShape.Width, lblShape.Height) : new RectangleF();
            // Starts equal to lblRect but is relocated on every shift, while lblRect stays as the
            // fixed base those shifts are measured from.
            var lineRects = (lblShape != null) ? new RectangleF(cx - (lblShape.Width / 2), cy - (lblShape.Height / 2), lblShape.Width, lblShape.Height) : new RectangleF(); //area for vertical lines

            if (lblShape != null) Marshal.ReleaseComObject(lblShape);

            float levelQ = 0;

            var diffArrowStart = new PointF(start.X, start.Y);
            var diffArrowEnd = new PointF(end.X, end.Y);
            var colLocRaw = GetColumnsLocationRaw();
            var colLocSum = GetColumnsLocation();
            var coords = new Dictionary<string, RectangleF>();
            // Copies the bounds of every chart shape into coords once, so the shift loop tests
            // against plain rectangles. Walking from Count down means that when names repeat, the
            // highest-indexed shape is the one kept.
            var allPptShapes = pptCht.Shapes;
            for (int i = allPptShapes.Count; i > 0; i--)
            {
                Shape shape = allPptShapes[i];
                RectangleF rect = new RectangleF(shape.Left, shape.Top, shape.Width, shape.Height);
                if (!coords.ContainsKey(shape.Name))
                {
                    coords.Add(shape.Name, rect);
                }
                Marshal.ReleaseComObject(shape);
            }
            Marshal.ReleaseComObject(allPptShapes);

            var shapeHeight = GetShapeHeight(chartType);

            // Upper bound on attempts; for example a shapeHeight of 10 allows 20 shifts, after
            // which the arrow stays at 20 steps even if it still collides.
            int maxShift = shapeHeight * 2;
            for (int k = 0; k < maxShift; k++)
            {
                bool found = false;

                //find intersect when column = LeftPosition and topPosition = end column Height
                for (int i = 1; i <= numCols; i++)
                {
                    RectangleF colRect = GetColumnRect(i);
                    float colEndPoint = colLocSum[i].Up;

                    // The tested area runs from the column's label-extended end (colLocSum) back
                    // to its base: downward to the bottom for Column, rightward from the left edge
                    // for Bar.
                    RectangleF rect = chartType == ChartType.Column ? new RectangleF(colRect.Left, colEndPoint, colRect.Width,
                                     colRect.Top + colRect.Height - colEndPoint) :
                                                new RectangleF(colRect.Left, colRect.Top, colEndPoint - colRect.Left, colRect.Height);
                    if (WaterfallHelpers.LineIntersectsRect(diffArrowStart, diffArrowEnd, rect) || lineRects.IntersectsWith(rect))
                    {
                        found = true;
                        if (found) break;
                    }
                }
                if (!found)
                {
                    // Other shapes are checked only when no column was hit, since one hit is
                    // enough to force another shift.
                    foreach (string key in coords.Keys)
                    {
                        var tr = coords[key];
                        int currExt = 0, hExt = 0;
                        string currExt2 = ""; bool prBottomPoint = false;
                        // For CAGR shapes the ext must split on '_' into at least three parts with
                        // parts 1 and 2 as column numbers, otherwise int.Parse or the index
                        // throws.
                        if (key.Contains("lbl_cagr_") || key.Contains("line1_cagr_"))
                        {
                            currExt2 = GetExt(key);
                            var exts = currExt2.Split('_');
                            int col1 = int.Parse(exts[1]), col2 = int.Parse(exts[2]);
                            // Chooses which diagonal of the other arrow's bounding box its line
                            // follows: true means from the bottom-left corner to the top-right
                            // corner.
                            prBottomPoint = chartType == ChartType.Column ? colLocRaw[Math.Min(col1, col2)].Up > colLocRaw[Math.Max(col1, col2)].Up :
                                                        colLocRaw[Math.Min(col1, col2)].Up < colLocRaw[Math.Max(col1, col2)].Up;

                            // currExt and hExt become the 1-based positions of this arrow and of
                            // the other shape's arrow in cagrDiffArrows, or stay 0 when absent.
                            int j = 0;
                            foreach (string currNameEx in cagrDiffArrows)
                            {
                                j++;
                                if (currNameEx == ext) currExt = j;
                                if (currNameEx == currExt2) hExt = j;
                            }
                        }

                        // Legend, range line1 and CAGR line4/line5 shapes are ignored. Of the
                        // rest, only non-CAGR shapes and shapes of arrows listed before this one
                        // (or not listed, hExt 0) count, so the arrow skips its own shapes and
                        // later arrows move around earlier ones.
                        if (!key.StartsWith("rendavo_waterfall_legend_") && !key.StartsWith("rendavo_wf_range_value_line1_") && !key.StartsWith("rendavo_wf_cagr_diff_line4_") && !key.StartsWith("rendavo_wf_cagr_diff_line5_"))
                            if (currExt2.Length == 0 || hExt < currExt) //only diffren cagr arrows
                            {
                                if (key.Contains("_line"))
                                {
                                    // Line shapes are tested as the diagonal of their bounds
                                    // rather than the whole box, which keeps a sloped line from
                                    // blocking the empty corners of its rectangle.
                                    PointF start2 = prBottomPoint ? new PointF(tr.Left, tr.Top + tr.Height) : new PointF(tr.Left, tr.Top),
                                                               end2 = prBottomPoint ? new PointF(tr.Left + tr.Width, tr.Top) : new PointF(tr.Left + tr.Width, tr.Top + tr.Height);


                                    if (WaterfallHelpers.LineIntersectsLine(diffArrowStart, diffArrowEnd, start2, end2) || WaterfallHelpers.LineIntersectsRect(start2, end2, lineRects))
                                    {
                                        found = true;
                                    }
                                }
                                else if (WaterfallHelpers.LineIntersectsRect(diffArrowStart, diffArrowEnd, tr) || lineRects.IntersectsWith(tr))
                                {
                                    found = true;
                                }
                            }
                        if (found)
                        {
                            break;
                        }
                    }
                }
                // levelQ grows before the found test, so the result lies one step past the first
                // free position: with no collision at all, levelQ ends at lvlDif; with a hit on
                // the first try only, at 2 × lvlDif.
                levelQ += lvlDif;
                if (chartType == ChartType.Column)
                {
                    // Column arrows move up (smaller Y); bar arrows move right (larger X).
                    // lineRects is rebuilt from lblRect each time instead of moved by its previous
                    // offset.
                    diffArrowStart = new PointF(start.X, start.Y - levelQ);
                    diffArrowEnd = new PointF(end.X, end.Y - levelQ);
                    lineRects.Location = new PointF(lblRect.Location.X, lblRect.Location.Y - levelQ);
                }
                else
                {
                    diffArrowStart = new PointF(start.X + levelQ, start.Y);
                    diffArrowEnd = new PointF(end.X + levelQ, end.Y);
                    lineRects.Location = new PointF(lblRect.Location.X + levelQ, lblRect.Location.Y);
                }
                if (!found) break;
            }

            // Normalises start and end into a rectangle with non-negative size before applying the
            // final shift.
            var total = new RectangleF(Math.Min(start.X, end.X), Math.Min(start.Y, end.Y), Math.Abs(start.X - end.X), Math.Abs(start.Y - end.Y));
            return chartType == ChartType.Column ? new RectangleF(total.Left, total.Top - levelQ, total.Width, total.Height) :
                                                        new RectangleF(total.Left + levelQ, total.Top, total.Width, total.Height);
        }

        /// <summary>
        /// Returns the exts of other total-difference arrows whose line4 shape lies within 1 unit
        /// of this arrow's line4 level (Top for Column, Left for Bar). The list is empty when this
        /// arrow has no line4 shape, and arrows without one are skipped.
        /// </summary>
        public List<string> GetTotalDiffArrowEqList(string ext, List<string> totalDiffArrows)
        {
            var totalDiffArrowEqHeightEq = new List<string>();
            var lineTotalDiff4 = GetShape($"rendavo_wf_total_diff_line4_{ext}", false);

            if (lineTotalDiff4 != null)
            {
                float levelThis = chartType == ChartType.Column ? lineTotalDiff4.Top : lineTotalDiff4.Left;

                foreach (string ext2 in totalDiffArrows)
                {
                    if (ext2 != ext)
                    {
                        var lineTotalDiff4_2 = GetShape($"rendavo_wf_total_diff_line4_{ext2}", false);
                        if (lineTotalDiff4_2 != null)
                        {
                            float levelNext = chartType == ChartType.Column ? lineTotalDiff4_2.Top : lineTotalDiff4_2.Left;
                            if (Math.Abs(levelThis - levelNext) < 1f)
                            {
                                totalDiffArrowEqHeightEq.Add(ext2);
                            }
                        }
                    }
                }
            }
            return totalDiffArrowEqHeightEq;
        }

        public void SetTotalDiffArrowPos(string ext, float h)
        {
            var lineTotalDiff1 = GetShape($"rendavo_wf_total_diff_line1_{ext}", false);
            var lineTotalDiff3 = GetShape($"rendavo_wf_total_diff_line3_{ext}", false);
            var lineTotalDiff4 = GetShape($"rendavo_wf_total_diff_line4_{ext}", false);
            var lineTotalDiff5 = GetShape($"rendavo_wf_total_diff_line5_{ext}", false);
            var lblTotDiff = GetShape($"rendavo_wf_total_diff_lbl_{ext}", false);

            if (lineTotalDiff1 != null && lineTotalDiff3 != null && lineTotalDiff4 != null && lineTotalDiff5 != null && lblTotDiff != null)
                if (chartType == ChartType.Column)
                {
                    lineTotalDiff1.Top -= h; lineTotalDiff3.Top -= h;
                    lineTotalDiff1.Height += h; lineTotalDiff3.Height += h;
                    lineTotalDiff4.Top -= h; lineTotalDiff5.Top -= h;
                    lblTotDiff.Top -= h;
                }
                else
                {
                    lineTotalDiff1.Width += h; lineTotalDiff3.Width += h;
                    lineTotalDiff4.Left += h; lineTotalDiff5.Left += h; lblTotDiff.Left += h;
                }

        }

        /// <summary>
        /// Reads the number between the first 'N' and the next '_': "2N4_top" gives 4. Without an
        /// 'N' it returns numCols; a non-numeric part makes Convert.ToInt32 throw.
        /// </summary>
        public int GetNumColLevelDiffArrow(string indexes)
        {
            var indexes2 = indexes.Split('N');
            if (indexes2.Length > 1)
            {
                var indexes3 = indexes2[1].Split('_');
                return Convert.ToInt32(indexes3[0]);
            }
            return numCols;
        }

        /// <summary>
        /// Returns the text after the '_' that follows the first 'N': "2N4_top" gives "top" and
        /// "2N4" gives "". The string must contain an 'N', or indexing [1] throws.
        /// </summary>
        public string GetLblPosLevelDiffArrow(string indexes)
        {
            var indexes2 = indexes.Split('N')[1].Split('_');
            if (indexes2.Length > 1)
            {
                return indexes2[1];
            }
            return "";
        }

        /// <summary>
        /// Gives each column (1 to numCols) its two end edges, widened to include its total label
        /// when one exists.
        /// </summary>
        public Dictionary<int, ColLocation> GetColumnsLocation()
        {
            var colLoc = new Dictionary<int, ColLocation>();

            for (int i = 1; i <= numCols; i++)
            {
                var lbl = GetShape($"rendavo_wf_lbl_total_{i}", false);


                var colRect = GetColumnRect(i);
                var left = colRect.Left;
                var top = colRect.Top;
                var right = colRect.Left + colRect.Width;       //bar down
                var bottom = colRect.Top + colRect.Height;      //bar up

                if (lbl != null)
                {
                    // The label sits on the side given by the sign of sumtotal. When sumtotal is
                    // zero and total is not -1, the sign of currents decides; otherwise the
                    // column's own edges are kept.
                    if (chartType == ChartType.Column)
                    {
                        if (sumtotal[i - 1] > 0)
                        {
                            top = lbl.Top;
                        }
                        else if (sumtotal[i - 1] < 0)
                        {
                            bottom = lbl.Top + lbl.Height;
                        }
                        else if (total[i - 1] != -1)
                        {
                            if (currents[i - 1] > 0)
                            {
                                top = lbl.Top;
                            }
                            else if (currents[i - 1] < 0)
                            {
                                bottom = lbl.Top + lbl.Height;
                            }
                        }
                    }
                    else
                    {
                        if (sumtotal[i - 1] > 0)
                        {
                            right = lbl.Left + lbl.Width;
                        }
                        else if (sumtotal[i - 1] < 0)
                        {
                            left = lbl.Left;
                        }
                        else if (total[i - 1] != -1)
                        {
                            if (currents[i - 1] > 0)
                            {
                                right = lbl.Left + lbl.Width;
                            }
                            else if (currents[i - 1] < 0)
                            {
                                left = lbl.Left;
                            }
                        }
                    }
                    Marshal.ReleaseComObject(lbl);
                }
                // The top or right edge comes first and the bottom or left edge second, so the
                // first value is always the end on the growth side of the axis.
                if (chartType == ChartType.Column)
                {
                    colLoc.Add(i, new ColLocation(top, bottom));
                }
                else
                {
                    colLoc.Add(i, new ColLocation(right, left));
                }
            }
            return colLoc;
        }
        /// <summary>
        /// Same edges as GetColumnsLocation but from the column rectangle alone, ignoring labels.
        /// </summary>
        public Dictionary<int, ColLocation> GetColumnsLocationRaw()
        {
            var colLoc = new Dictionary<int, ColLocation>();

            for (int i = 1; i <= numCols; i++)
            {
                var colRect = GetColumnRect(i);
                var left = colRect.Left;
                var top = colRect.Top;
                var right = colRect.Left + colRect.Width;       //bar down
                var bottom = colRect.Top + colRect.Height;      //bar up

                if (chartType == ChartType.Column)
                {
                    colLoc.Add(i, new ColLocation(top, bottom));
                }
                else
                {
                    colLoc.Add(i, new ColLocation(right, left));
                }
            }
            return colLoc;
        }
        /// <summary>
        /// Largest range-value label extent (Width for Column, Height for Bar), plus 6 as margin: a
        /// widest label of 40 gives 46. It returns 0 when there are no such labels.
        /// </summary>
        private float GetLineValueArrowsMaxWidth()
        {
            float lblWidth = 0f;
            var allPptShapes = pptCht.Shapes;
            for (int i = allPptShapes.Count; i > 0; i--)
            {
                Shape shape = allPptShapes[i];
                if (shape.Name.StartsWith("rendavo_wf_range_value_lbl_"))
                {
                    if (chartType == ChartType.Column && shape.Width > lblWidth)
                    {
                        lblWidth = shape.Width;
                    }
                    else if (chartType == ChartType.Bar && shape.Height > lblWidth)
                    {
                        lblWidth = shape.Height;
                    }
                }

                Marshal.ReleaseComObject(shape);
            }
            Marshal.ReleaseComObject(allPptShapes);

            return lblWidth > 0 ? lblWidth + 6 : 0f;
        }

        /// <summary>
        /// Largest gap between the first edges of the two columns named in each ext: for "a_2_5"
        /// with edges at 120 and 80 the gap is 40. It returns 0 for an empty list.
        /// </summary>
        private float GetCagrDiffArrowsMaxHeight(List<string> diffArrows)
        {
            if (diffArrows.Count == 0) return 0f;

            float heightMax = 0f;

            var colLoc = GetColumnsLocationRaw();
            foreach (var keyExt in diffArrows)
            {
                var exts = keyExt.Split('_');
                int col1 = int.Parse(exts[1]), col2 = int.Parse(exts[2]);
                float left = colLoc[col1].Up;
                float right = colLoc[col2].Up;
                float diff = Math.Abs(left - right);
                if (diff > heightMax)
                {
                    heightMax = diff;
                }
            }

            return heightMax;
        }

        /// <summary>
        /// Strips a fixed-length prefix to leave the arrow's ext. The CAGR test runs first because
        /// CAGR names also contain "_diff_". Total and level names share the level prefix length,
        /// since both words have five letters, and for names with "_value_line" or "_diff_line" the
        /// extra 2 skips the line digit and its underscore. Unmatched names give "".
        /// </summary>
        public string GetExt(string name)
        {
            string ext = "";

            if (name.Contains("_cagr_"))
            {
                if (name.Contains("rendavo_wf_cagr_diff_lbl_"))
                    ext = name.Substring("rendavo_wf_cagr_diff_lbl_".Length);
                else ext = name.Substring("rendavo_wf_cagr_diff_line1_".Length);
            }

            else if (name.Contains("_range_"))
            {
                var adexp = name.Contains("_value_line") ? 2 : 0;
                ext = name.Substring("rendavo_wf_range_value_line".Length + adexp);
            }
            else if (name.Contains("_diff_"))
            {
                var adexp = name.Contains("_diff_line") ? 2 : 0;
                ext = name.Substring("rendavo_wf_level_diff_line".Length + adexp);
            }
            return ext;
        }

        /// <summary>
        /// Checks run in a fixed order and the first match wins, so a name holding both "_total_"
        /// and "_cagr_" counts as total.
        /// </summary>
        public string GetIdent(string name)
        {
            if (name.Contains("_total_"))
            {
                return "rendavo_wf_total_diff_";
            }
            else if (name.Contains("_level_"))
            {
                return "rendavo_wf_level_diff_";
            }
            else if (name.Contains("_cagr_"))
            {
                return "rendavo_wf_cagr_diff_";
            }
            else if (name.Contains("_range_"))
            {
                return "rendavo_wf_range_value_";
            }
            return "";
        }
        public LayoutDiffArrow GetDiffArrowType(string name)
        {
            if (name.Contains("_total_"))
            {
                return LayoutDiffArrow.Total;
            }
            else if (name.Contains("_level_"))
            {
                return LayoutDiffArrow.Level;
            }
            else if (name.Contains("_cagr_"))
            {
                return LayoutDiffArrow.Cagr;
            }
            else if (name.Contains("_range_"))
            {
                return LayoutDiffArrow.LineValue;
            }
            return LayoutDiffArrow.No;
        }

        /// <summary>
        /// Picks the font colour for a segment: a listed font colour when the palette has one at
        /// that key, otherwise a contrast computed from the fill. The sign of val combined with
        /// chartBuild chooses the plus or minus palette; a zero val or empty palettes fall back to
        /// dicColors, and an index below 0 keeps black.
        /// </summary>
        private Color GetContrastColor(int index, double val, int col)
        {
            var rgb = 0;
            var contrastColor = Color.Black;
            if (index >= 0)
            {
                if (((val > 0 && chartBuild == ChartBuild.Up) || (val < 0 && chartBuild == ChartBuild.Down)) && Layout.dicFillColorsPlus.Count > 0)
                {
                    var key = index % Layout.dicFillColorsPlus.Count;
                    rgb = WaterfallHelpers.ToColor(Layout.dicFillColorsPlus[key]).ToRgb();
                    if (Layout.dicFontColorsPlus.ContainsKey(key))
                        contrastColor = WaterfallHelpers.ToColor(Layout.dicFontColorsPlus[key]);
                    else contrastColor = ContrastColor(ColorHelpers.FromRgb(rgb));
                }
                else if (((val < 0 && chartBuild == ChartBuild.Up) || (val > 0 && chartBuild == ChartBuild.Down)) && Layout.dicFillColorsMinus.Count > 0)
                {
                    // Minus colours are numbered from the column's countPosV offset: index 5 with
                    // countPosV 3 and two minus colours gives key 0.
                    var key = (index - countPosV[col - 1]) % Layout.dicFillColorsMinus.Count;
                    rgb = WaterfallHelpers.ToColor(Layout.dicFillColorsMinus[key]).ToRgb();
                    if (Layout.dicFontColorsMinus.ContainsKey(key))
                        contrastColor = WaterfallHelpers.ToColor(Layout.dicFontColorsMinus[key]);
                    else contrastColor = ContrastColor(ColorHelpers.FromRgb(rgb));
                }
                else if (Layout.dicColors.Count > 0)
                {
                    var key = index % Layout.dicColors.Count;
                    var el = Layout.dicColors[key];
                    if (el.HasAttribute("contrast"))
                    {
                        contrastColor = WaterfallHelpers.ToColor(el.GetAttribute("contrast"));
                    }
                    else
                    {
                        rgb = WaterfallHelpers.ToColor(el.GetAttribute("value")).ToRgb();
                        contrastColor = ContrastColor(ColorHelpers.FromRgb(rgb));
                    }
                }
            }
            return contrastColor;
        }

        private static readonly object locker = new object();
        private static bool closingExcelFromPowerPoint = false;

        /// <summary>
        /// Range.Clear removes both the values and the formatting of the output sheet's used range.
        /// </summary>
        private void ClearOutputSheetUsedRange()
        {
            xlOutputSheet.UsedRange.Clear();
        }

        private void ActivateOutputSheet()
        {
            xlOutputSheet.Activate();
        }
    }
}
