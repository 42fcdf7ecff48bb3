/*
 * Lays out the data labels and level-difference arrows of a waterfall chart drawn as PowerPoint
 * shapes, finding each shape by a fixed name prefix plus a point or arrow name.
 * UpdateLabelsPositioningBar reads each point's bar rectangle and label position from ptPropertys,
 * spreads overlapping top and bottom labels outward from the middle of each column in two passes,
 * and redraws leader lines from labels to bars. SetLabelsInCenter instead centres every label and
 * deletes its leader line. AddLevelDifferenceArrow builds an arrow name with GetLevelDiffArrowExt
 * and then creates or resizes three lines and a value label between two levels. Every COM object
 * fetched here is released with Marshal.ReleaseComObject once it is no longer needed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.XtraEditors;
using System.Xml;
using System.Runtime.InteropServices;
using telteZo.Helpers;
using telteZo.Modules.WaterfallWizard;
using Microsoft.Office.Core;
using static telteZo.Modules.WaterfallWizard.WaterfallWizard;
using System.Windows.Forms;
using DevExpress.Utils;

namespace telteZo.Modules.WaterfallWizard
{
    public partial class Waterfall
    {
        /// <summary>
        /// Places each column's labels that sit above or below their bars so that neighbours do not
        /// overlap, then redraws leader lines to the bars; labels in the Center position are
        /// measured but never moved here.
        /// </summary>
        public void UpdateLabelsPositioningBar()
        {
            // Determine shape Height
            float height = 0;
            // Layout element that styles the leader lines; when it is null every new leader line
            // is forced to black instead.
            XmlElement xLine = Layout.xChartLabelsLine;
            // Takes one bar height for the whole chart from the first column only: its first
            // level, or its last level when that column's direction is negative; with no columns
            // the height stays 0.
            foreach (int iCol in ptPropertys.Keys)
            {
                Dictionary<int, PtProperty> ptProperty = ptPropertys[iCol];
                List<int> levels = ptProperty.Keys.ToList();
                // direction is indexed from 0 while column keys start at 1, hence iCol-1.
                if(direction[iCol-1] < 0) { levels.Reverse();  }
                foreach (int iLvl in levels)
                {
                    RectangleF rect = ptProperty[iLvl].Rect;
                    height = rect.Height;
                    break;
                }
                // Leaves after the first column, so later columns never change height.
                break;
            }

            // Position labels
            foreach (int iCol in ptPropertys.Keys)
            {
                // Initialize variables for positioning
                Dictionary<string, RectangleF> dicLblTop = new Dictionary<string, RectangleF>();
                // These dictionaries are keyed by point name, so a name that occurs twice in a
                // column keeps only its first bar and label rectangle.
                Dictionary<string, RectangleF> dicLblBottom = new Dictionary<string, RectangleF>();
                Dictionary<string, RectangleF> dicBar = new Dictionary<string, RectangleF>();
                Dictionary<int, PtProperty> ptProperty = ptPropertys[iCol];
                // Rows are walked in reverse key order, which sets the order in which labels enter
                // the top and bottom dictionaries and so the left-to-right order the spreading
                // passes rely on.
                List<int> rows = ptProperty.Keys.ToList();
                rows.Reverse();

                // Get all points origin dimensions by specified positions
                foreach (int key in rows)
                {
                    PtProperty pt = ptProperty[key];
                    // Points with no label shape are skipped entirely and take no part in the
                    // spreading below.
                    Microsoft.Office.Interop.PowerPoint.Shape shpLbl = GetShape("rendavo_wf_lbl_" + pt.Name);
                    if (shpLbl != null)
                    {
                        RectangleF rectBar = pt.Rect;
                        // Stores the bar rectangle used later as the other end of the leader line.
                        if (!dicBar.Keys.ToList().Contains(pt.Name))
                        {
                            // Store bar reference
                            dicBar.Add(pt.Name, rectBar);
                        }
                        
                        // Get label position
                        TextPosition lblPos = TextPosition.Center;
                        // An explicit, non-empty labelPosition attribute on the label's layout XML
                        // overrides the chart-wide default in dicLblPos.
                        XmlElement layoutLbl = GetXmlElement(shpLbl);
                        if (layoutLbl.HasAttribute("labelPosition") && !String.IsNullOrEmpty(layoutLbl.GetAttribute("labelPosition")))
                        {
                            lblPos = (TextPosition)telteZo.Helpers.FileHelpers.ParseInt(layoutLbl.GetAttribute("labelPosition"));
                        }
                        else
                        {
                            // Falls back to the per-point default, which must hold an entry for
                            // pt.Name or the indexer throws.
                            lblPos = (TextPosition)dicLblPos[pt.Name];
                        }
                        // Computes where the label would sit for this bar and position; the point
                        // is built as (level, column).
                        RectangleF rect = GetLabelRect(shpLbl, rectBar, new Point(key, iCol), lblPos);
                        
                        // Only Top and Bottom labels are collected; other positions keep the place
                        // GetLabelRect implies and are not written back here.
                        if (lblPos == TextPosition.Top)
                        {
                            if (!dicLblTop.Keys.ToList().Contains(pt.Name))
                            {
                                dicLblTop.Add(pt.Name, rect);
                            }
                        }
                        else if (lblPos == TextPosition.Bottom)
                        {
                            if (!dicLblBottom.Keys.ToList().Contains(pt.Name))
                            {
                                dicLblBottom.Add(pt.Name, rect);
                            }
                        }
                        // Keeps the label above the bars it may overlap.
                        shpLbl.ZOrder(Microsoft.Office.Core.MsoZOrderCmd.msoBringToFront);
                    }
                    if (shpLbl != null) { Marshal.ReleaseComObject(shpLbl); }
                }
                // Sort top and bottom labels to position
                {
                    // Positioning over adjacent labels
                    Dictionary<string, float> dicFiltTop = new Dictionary<string, float>();
                    Dictionary<string, float> dicFiltBottom = new Dictionary<string, float>();
                    // topStart is the count divided by two, rounded up; for 5 labels it is 3 and
                    // for 4 labels it is 2, so spreading starts at the middle label.
                    int topStart = dicLblTop.Count / 2;
                    if (dicLblTop.Count % 2 == 1) { topStart++; }
                    int bottomStart = dicLblBottom.Count / 2;
                    if (dicLblBottom.Count % 2 == 1) { bottomStart++; }
                    // c is a 1-based position counter shared by all four spreading loops and reset
                    // before each.
                    int c = 1;
                    RectangleF prevRect = new RectangleF();
                    foreach (string key in dicLblTop.Keys)
                    {
                        RectangleF rect = dicLblTop[key];
                        // First pass, left to right: labels before the middle are skipped, and
                        // each label after it is pushed right when it touches the previous one, so
                        // the right half fans out from the middle.
                        if (c >= topStart)
                        {
                            if (c > topStart)
                            {
                                // Example: previous right edge 100 and this left edge 90 give diff
                                // 10, so the label moves to left 101, one point clear of its
                                // neighbour.
                                if (rect.Left <= prevRect.Right)
                                {
                                    float diff = prevRect.Right - rect.Left;
                                    rect = new RectangleF(rect.Left + diff + 1, rect.Top, rect.Width, rect.Height);
                                }
                            }
                            // Records the label's centre x; only the labels recorded here get
                            // moved in the loops that follow.
                            dicFiltTop.Add(key, rect.Left + rect.Width / 2);
                        }
                        // prevRect holds the shifted rectangle, so each push carries on to the
                        // next label.
                        prevRect = rect;
                        c++;
                    }
                    // With an even count, the shifted rectangles are written back so the second,
                    // right-to-left pass starts from them; with an odd count that pass starts from
                    // the original rectangles.
                    if (dicLblTop.Count % 2 == 0)
                    {
                        foreach(string key in dicFiltTop.Keys)
                        {
                            float left = dicFiltTop[key];
                            RectangleF rectPrev = dicLblTop[key];
                            dicLblTop[key] = new RectangleF(left - rectPrev.Width / 2, rectPrev.Top, rectPrev.Width, rectPrev.Height);
                        }
                    }
                    c = 1;
                    prevRect = new RectangleF();
                    // Same middle-out rightward spread for the labels below their bars.
                    foreach (string key in dicLblBottom.Keys)
                    {
                        RectangleF rect = dicLblBottom[key];
                        if (c >= bottomStart) 
                        {
                            if (c > bottomStart)
                            {
                                if (rect.Left <= prevRect.Right)
                                {
                                    float diff = prevRect.Right - rect.Left;
                                    rect = new RectangleF(rect.Left + diff + 1, rect.Top, rect.Width, rect.Height);
                                }
                            }
                            dicFiltBottom.Add(key, rect.Left + rect.Width / 2);
                        }
                        prevRect = rect;
                        c++;
                    }
                    if (dicLblBottom.Count % 2 == 0)
                    {
                        foreach (string key in dicFiltBottom.Keys)
                        {
                            float left = dicFiltBottom[key];
                            RectangleF rectPrev = dicLblBottom[key];
                            dicLblBottom[key] = new RectangleF(left - rectPrev.Width / 2, rectPrev.Top, rectPrev.Width, rectPrev.Height);
                        }
                    }
                    // Moves every top label handled by the first pass to its recorded centre and
                    // rebuilds its leader line.
                    foreach (string key in dicFiltTop.Keys)
                    {
                        float left = dicFiltTop[key];
                        RectangleF rect = dicLblTop[key];
                        Microsoft.Office.Interop.PowerPoint.Shape shp = GetShape("rendavo_wf_lbl_" + key);
                        shp.SetLeft(left - rect.Width / 2);
                        // Raises the label 4 points above the computed rectangle.
                        shp.SetTop(rect.Top - 4);
                        
                        // Label line
                        float LnLeftLbl = shp.Left + shp.Width / 2;
                        // The leader line runs from the bottom centre of the label to the top
                        // centre of its bar.
                        float LnTopLbl = shp.Top + shp.Height;
                        RectangleF rectBar = dicBar[key];
                        float LnLeftPt = rectBar.Left + rectBar.Width / 2;
                        float LnTopPt = rectBar.Top;
                        // Any earlier leader line for this point is deleted first, so a line
                        // exists only when the test below draws a new one.
                        Microsoft.Office.Interop.PowerPoint.Shape shpLine = GetShape("rendavo_wf_lbl_line_" + key);
                        if (shpLine != null)
                        {
                            DeleteAndReleaseShape(shpLine);
                        }
                        // Slide y grows downward, so the line is drawn only when the label's
                        // bottom is above the bar top; a label that overlaps its bar gets no line.
                        if (LnTopLbl < LnTopPt)
                        {
                            shpLine = pptCht.Shapes.AddLine(LnLeftLbl, LnTopLbl, LnLeftPt, LnTopPt);
                            shpLine.Name = "rendavo_wf_lbl_line_" + key;
                            Microsoft.Office.Interop.PowerPoint.LineFormat lineFormat = shpLine.Line;
                            if (xLine != null)
                            {
                                // FormatLine applies the layout's line style; the else branch only
                                // resets the colour to black when it differs.
                                FormatHelpers.FormatLine(lineFormat, xLine);
                            }
                            else
                            {
                                Microsoft.Office.Interop.PowerPoint.ColorFormat lineColor = lineFormat.ForeColor;
                                if (lineColor.RGB != ColorHelpers.ToRgb(Color.Black))
                                {
                                    lineColor.RGB = ColorHelpers.ToRgb(Color.Black);
                                }
                                Marshal.ReleaseComObject(lineColor);
                            }
                            Marshal.ReleaseComObject(lineFormat);
                            Marshal.ReleaseComObject(shpLine);
                        }
                    }
                    foreach (string key in dicFiltBottom.Keys)
                    {
                        float left = dicFiltBottom[key];
                        RectangleF rect = dicLblBottom[key];
                        Microsoft.Office.Interop.PowerPoint.Shape shp = GetShape("rendavo_wf_lbl_" + key);
                        shp.SetLeft(left - rect.Width / 2);
                        // Bottom labels are dropped 4 points below the computed rectangle.
                        shp.SetTop(rect.Top + 4);

                        // Label line
                        float LnLeftLbl = shp.Left + shp.Width / 2;
                        // For bottom labels the line starts at the top centre of the label.
                        float LnTopLbl = shp.Top;
                        RectangleF rectBar = dicBar[key];
                        float LnLeftPt = rectBar.Left + rectBar.Width / 2;
                        // The bar's bottom is its top plus the single height taken at the start of
                        // the method, not this bar's own height.
                        float LnTopPt = rectBar.Top + height;
                        Microsoft.Office.Interop.PowerPoint.Shape shpLine = GetShape("rendavo_wf_lbl_line_" + key);
                        if (shpLine != null)
                        {
                            DeleteAndReleaseShape(shpLine);
                        }
                        // Drawn only when the bar bottom lies above the label top.
                        if (LnTopPt < LnTopLbl)
                        {
                            shpLine = pptCht.Shapes.AddLine(LnLeftLbl, LnTopLbl, LnLeftPt, LnTopPt);
                            shpLine.Name = "rendavo_wf_lbl_line_" + key;
                            Microsoft.Office.Interop.PowerPoint.LineFormat lineFormat = shpLine.Line;
                            if (xLine != null)
                            {
                                FormatHelpers.FormatLine(lineFormat, xLine);
                            }
                            else
                            {
                                Microsoft.Office.Interop.PowerPoint.ColorFormat lineColor = lineFormat.ForeColor;
                                if (lineColor.RGB != ColorHelpers.ToRgb(Color.Black))
                                {
                                    lineColor.RGB = ColorHelpers.ToRgb(Color.Black);
                                }
                                Marshal.ReleaseComObject(lineColor);
                            }
                            Marshal.ReleaseComObject(lineFormat);
                            Marshal.ReleaseComObject(shpLine);
                        }
                        Marshal.ReleaseComObject(shp);
                    }

                    // Positioning over bars
                    dicFiltTop = new Dictionary<string, float>();
                    dicFiltBottom = new Dictionary<string, float>();
                    List<string> keysTop = new List<string>();
                    foreach (KeyValuePair<string, RectangleF> pair in dicLblTop)
                    {
                        keysTop.Add(pair.Key);
                    }
                    List<string> keysBottom = new List<string>();
                    foreach (KeyValuePair<string, RectangleF> pair in dicLblBottom)
                    {
                        keysBottom.Add(pair.Key);
                    }
                    // After reversal, skipping the first topStart-1 entries skips the right half;
                    // the middle label is handled in both passes.
                    keysTop.Reverse();
                    keysBottom.Reverse();
                    c = 1;
                    prevRect = new RectangleF();
                    foreach (string key in keysTop)
                    {
                        RectangleF rect = dicLblTop[key];
                        if (c >= topStart)
                        {
                            if (c > topStart)
                            {
                                // Example: previous left edge 200 and this right edge 210 give
                                // diff 10, so the label moves left by 11 and its right edge lands
                                // at 199.
                                if (rect.Right >= prevRect.Left)
                                {
                                    float diff = rect.Right - prevRect.Left;
                                    rect = new RectangleF(rect.Left - diff - 1, rect.Top, rect.Width, rect.Height);
                                }
                            }
                            // dicLblTop is not updated by this pass, so the loops below take the
                            // centre from this map and only width and top from dicLblTop.
                            dicFiltTop.Add(key, rect.Left + rect.Width / 2);
                        }
                        prevRect = rect;
                        c++;
                    }
                    c = 1;
                    prevRect = new RectangleF();
                    foreach (string key in keysBottom)
                    {
                        RectangleF rect = dicLblBottom[key];
                        if (c >= bottomStart)
                        {
                            if (c > bottomStart)
                            {
                                if (rect.Right >= prevRect.Left)
                                {
                                    float diff = rect.Right - prevRect.Left;
                                    rect = new RectangleF(rect.Left - diff - 1, rect.Top, rect.Width, rect.Height);
                                }
                            }
                            dicFiltBottom.Add(key, rect.Left + rect.Width / 2);
                        }
                        prevRect = rect;
                        c++;
                    }
                    // Applies the leftward spread to the top labels and rebuilds their leader
                    // lines with the same rules as the first pass.
                    foreach (string key in dicFiltTop.Keys)
                    {
                        float left = dicFiltTop[key];
                        RectangleF rect = dicLblTop[key];
                        Microsoft.Office.Interop.PowerPoint.Shape shp = GetShape("rendavo_wf_lbl_" + key);
                        shp.SetLeft(left - rect.Width / 2);
                        shp.SetTop(rect.Top - 4);

                        // Label line
                        float LnLeftLbl = shp.Left + shp.Width / 2;
                        float LnTopLbl = shp.Top + shp.Height;
                        RectangleF rectBar = dicBar[key];
                        float LnLeftPt = rectBar.Left + rectBar.Width / 2;
                        float LnTopPt = rectBar.Top;
                        Microsoft.Office.Interop.PowerPoint.Shape shpLine = GetShape("rendavo_wf_lbl_line_" + key);
                        if (shpLine != null)
                        {
                            DeleteAndReleaseShape(shpLine);
                        }
                        if (LnTopLbl < LnTopPt)
                        {
                            shpLine = pptCht.Shapes.AddLine(LnLeftLbl, LnTopLbl, LnLeftPt, LnTopPt);
                            shpLine.Name = "rendavo_wf_lbl_line_" + key;
                            Microsoft.Office.Interop.PowerPoint.LineFormat lineFormat = shpLine.Line;
                            if (xLine != null)
                            {
                                FormatHelpers.FormatLine(lineFormat, xLine);
                            }
                            else
                            {
                                Microsoft.Office.Interop.PowerPoint.ColorFormat lineColor = lineFormat.ForeColor;
                                if (lineColor.RGB != ColorHelpers.ToRgb(Color.Black))
                                {
                                    lineColor.RGB = ColorHelpers.ToRgb(Color.Black);
                                }
                                Marshal.ReleaseComObject(lineColor);
                            }
                            Marshal.ReleaseComObject(lineFormat);
                            Marshal.ReleaseComObject(shpLine);
                        }
                        Marshal.ReleaseComObject(shp);
                    }
                    // Applies the leftward spread to the bottom labels and rebuilds their leader
                    // lines.
                    foreach (string key in dicFiltBottom.Keys)
                    {
                        float left = dicFiltBottom[key];
                        RectangleF rect = dicLblBottom[key];
                        Microsoft.Office.Interop.PowerPoint.Shape shp = GetShape("rendavo_wf_lbl_" + key);
                        shp.SetLeft(left - rect.Width / 2);
                        shp.SetTop(rect.Top + 4);

                        // Label line
                        float LnLeftLbl = shp.Left + shp.Width / 2;
                        float LnTopLbl = shp.Top;
                        RectangleF rectBar = dicBar[key];
                        float LnLeftPt = rectBar.Left + rectBar.Width / 2;
                        float LnTopPt = rectBar.Top + height;
                        Microsoft.Office.Interop.PowerPoint.Shape shpLine = GetShape("rendavo_wf_lbl_line_" + key);
                        if (shpLine != null)
                        {
                            DeleteAndReleaseShape(shpLine);
                        }
                        if (LnTopPt < LnTopLbl)
                        {
                            shpLine = pptCht.Shapes.AddLine(LnLeftLbl, LnTopLbl, LnLeftPt, LnTopPt);
                            shpLine.Name = "rendavo_wf_lbl_line_" + key;
                            Microsoft.Office.Interop.PowerPoint.LineFormat lineFormat = shpLine.Line;
                            if (xLine != null)
                            {
                                FormatHelpers.FormatLine(lineFormat, xLine);
                            }
                            else
                            {
                                Microsoft.Office.Interop.PowerPoint.ColorFormat lineColor = lineFormat.ForeColor;
                                if (lineColor.RGB != ColorHelpers.ToRgb(Color.Black))
                                {
                                    lineColor.RGB = ColorHelpers.ToRgb(Color.Black);
                                }
                                Marshal.ReleaseComObject(lineColor);
                            }
                            Marshal.ReleaseComObject(lineFormat);
                            Marshal.ReleaseComObject(shpLine);
                        }
                        Marshal.ReleaseComObject(shp);
                    }
                }
            }
        }

        /// <summary>
        /// Puts every label of every column at its Center position and deletes its leader line,
        /// undoing what UpdateLabelsPositioningBar draws.
        /// </summary>
        public void SetLabelsInCenter()
        {
            foreach (int iCol in ptPropertys.Keys)
            {
                Dictionary<int, PtProperty> ptProperty = ptPropertys[iCol];
                foreach (int key in ptProperty.Keys)
                {
                    // Initialize variables for positioning
                    PtProperty pt = ptProperty[key];

                    // Get all points origin dimensions by specified positions
                    Microsoft.Office.Interop.PowerPoint.Shape shpLbl = GetShape("rendavo_wf_lbl_" + pt.Name);
                    if (shpLbl != null)
                    {
                        Microsoft.Office.Interop.PowerPoint.TextFrame2 txt = shpLbl.TextFrame2;
                        // The label is auto-sized to its text before it is measured, so
                        // GetLabelRect works with the final size.
                        txt.AutoSize = Microsoft.Office.Core.MsoAutoSize.msoAutoSizeShapeToFitText;
                        Marshal.ReleaseComObject(txt);

                        // The rectangle is built from the label and its bar rectangle for position
                        // (level, column).
                        RectangleF rect = GetLabelRect(shpLbl, pt.Rect, new Point(key, iCol), TextPosition.Center);
                        shpLbl.SetLeft(rect.Left);
                        shpLbl.SetTop(rect.Top);
                        shpLbl.ZOrder(Microsoft.Office.Core.MsoZOrderCmd.msoBringToFront);
                        Marshal.ReleaseComObject(shpLbl);
                    }
                    // The line is deleted even when the point has no label shape.
                    Microsoft.Office.Interop.PowerPoint.Shape shpLine = GetShape("rendavo_wf_lbl_line_" + pt.Name);
                    if (shpLine != null)
                    {
                        DeleteAndReleaseShape(shpLine);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the arrow name from both point names, both Pos values, the N-prefixed column
        /// number and the label position; for point names A and B, Pos 1 and 0, nCol 2 and RT it
        /// gives A_1_B_0_N2_RT.
        /// </summary>
        public string GetLevelDiffArrowExt(LevelStruct lsrc, LevelStruct ldst, int nCol, string lblPos)
        {
            string sName1 = GetPtName(new Point(lsrc.ChartPoint.X, lsrc.ChartPoint.Y));
            string sPos1 = "_" + lsrc.Pos.ToString();
            string sName2 = GetPtName(new Point(ldst.ChartPoint.X, ldst.ChartPoint.Y));
            string sPos2 = "_" + ldst.Pos.ToString();
            string sPt1 = sName1.ToString() + sPos1;
            string sPt2 = sName2.ToString() + sPos2;
            string sDiffName = sPt1 + "_" + sPt2 + "_N" + nCol.ToString() + "_" + lblPos;
            return sDiffName;
        }

        /// <summary>
        /// Creates or updates a level-difference arrow between two points: a main line with a value
        /// label and two dash-dot connectors back to the points. It returns the arrow name, which
        /// may end in a collapsed label position, or an empty string when either point is rejected.
        /// </summary>
        public string AddLevelDifferenceArrow(LevelStruct lsrc, LevelStruct ldst, int nCol, string lblPosIn)
        {
            string lblPos = lblPosIn;
            int iSrcLvl = lsrc.ChartPoint.X;
            int iSrcCol = lsrc.ChartPoint.Y;
            int iDstLvl = ldst.ChartPoint.X;
            int iDstCol = ldst.ChartPoint.Y;
            // ChartPoint.X is the level and ChartPoint.Y is the column; a column beyond numCols
            // gives no arrow.
            if (iSrcCol > numCols || iDstCol > numCols) { return ""; }
            // links is indexed by the column number itself and must list the level for both ends.
            if (!links[iSrcCol].Contains(iSrcLvl) || !links[iDstCol].Contains(iDstLvl)) { return ""; }
            // total and invisible are indexed from 0, so column c reads entry c-1; an entry above
            // -1 in total for either column stops the arrow.
            if (total[iSrcCol - 1] > -1 || total[iDstCol - 1] > -1) { return ""; }
            string diffName = GetLevelDiffArrowExt(lsrc, ldst, nCol, lblPosIn);
            // Tag element for this arrow; when present its name attribute is rewritten later so it
            // follows any change of label position.
            XmlElement xDiffArrow = GetDiffArrowXml(diffName);
            RectangleF rtSrc = GetPtRect(new Point(lsrc.ChartPoint.X, lsrc.ChartPoint.Y));
            RectangleF rtDst = GetPtRect(new Point(ldst.ChartPoint.X, ldst.ChartPoint.Y));

            float wLeft = 0;
            float hTop = 0;
            float sLeft = 0;
            float sTop = 0;
            float xLbl = 0;
            float yLbl = 0;
            float xSrc = 0;
            float xDst = 0;
            float yRef = 0;
            float yDst = 0;
            // Column chart: sLeft and sTop hold the vertical coordinates of source and
            // destination, the main line is vertical, and xSrc and xDst are the bars' horizontal
            // centres.
            if (this.chartType == ChartType.Column)
            {
                xLbl = 0;
                sLeft = GetLevelDiffArrowCoord(lsrc);
                sTop = GetLevelDiffArrowCoord(ldst);
                // Midpoint between the two levels, passed to CreateDiffLabel as the label's y.
                yLbl = sLeft + (sTop - sLeft) / 2;
                wLeft = rtSrc.Left + rtSrc.Width;
                hTop = rtDst.Left + rtDst.Width;
                xSrc = rtSrc.Left + rtSrc.Width / 2;
                xDst = rtDst.Left + rtDst.Width / 2;
                yRef = sLeft;
                yDst = sTop;
            }
            else if (this.chartType == ChartType.Bar)
            {
                // Bar chart: wLeft and hTop hold the horizontal coordinates of source and
                // destination, the main line is horizontal, and yRef and yDst are the bars'
                // vertical centres.
                yLbl = 0;
                wLeft = GetLevelDiffArrowCoord(lsrc);
                hTop = GetLevelDiffArrowCoord(ldst);
                xLbl = wLeft + (hTop - wLeft) / 2;
                sLeft = rtSrc.Top;
                sTop = rtDst.Top;
                xSrc = wLeft;
                xDst = hTop;
                yRef = rtSrc.Top + rtSrc.Height / 2;
                yDst = rtDst.Top + rtDst.Height / 2;
            }
            // A source coordinate of 0 is treated as not available: nothing is drawn and the
            // unchanged name is returned; any other chart type also lands here because every
            // coordinate stays 0.
            if ((this.chartType == ChartType.Column && sLeft != 0) || (this.chartType == ChartType.Bar && wLeft != 0))
            {
                // Get diff arrow pos and value
                double src = GetLevelDiffArrowValue(lsrc);
                double dst = GetLevelDiffArrowValue(ldst);
                // A non-zero invisible entry for the column is added to the value before the
                // difference is taken.
                if (invisible[iSrcCol - 1] != 0)
                {
                    src += invisible[iSrcCol - 1];
                }
                if (invisible[iDstCol - 1] != 0)
                {
                    dst += invisible[iDstCol - 1];
                }
                // Percent change relative to the source, and 0 when the source is 0; for src 200
                // and dst 150, fPerc is 25 and fValue is 50.
                float fPerc = (src != 0 ? Math.Abs((float)((dst - src) / src * 100)) : 0);
                double fValue = Math.Abs((float)(dst - src));
                // The sign comes from geometry: a destination lower on the slide in a column
                // chart, or further left in a bar chart, makes both values negative.
                // CreateDiffLabel then gets a flag that is true when |src| is below 0.001.
                if ((this.chartType == ChartType.Column && sTop > sLeft) || (this.chartType == ChartType.Bar && hTop < wLeft))
                {
                    fValue = -fValue;
                    fPerc = -fPerc;
                }
                // Create diff labels
                Microsoft.Office.Interop.PowerPoint.Shape shpDiffLbl = CreateDiffLabel(fPerc, fValue, xLbl, yLbl, diffName, LayoutDiffArrow.Level, (Math.Abs(src) < 0.001));

                // Get diff arrow shapes
                Microsoft.Office.Interop.PowerPoint.Shape line1 = GetShape("rendavo_wf_level_diff_line1_" + diffName);
                // All three lines are looked up under the name as built, before any label-position
                // collapse below changes it.
                Microsoft.Office.Interop.PowerPoint.Shape line2 = GetShape("rendavo_wf_level_diff_line2_" + diffName);
                Microsoft.Office.Interop.PowerPoint.Shape line3 = GetShape("rendavo_wf_level_diff_line3_" + diffName);

                // Sizing and Positioning diff arrow lines
                bool create = false;
                if (line1 == null)
                {
                    // A new column line is drawn at x 0 from source to destination and moved to
                    // its final x later, so the end arrowhead points at the destination.
                    line1 = (this.chartType == ChartType.Column ? pptCht.Shapes.AddLine(xLbl, sLeft, xLbl, sTop) : pptCht.Shapes.AddLine(wLeft, yLbl, hTop, yLbl));
                    line1.Name = "rendavo_wf_level_diff_line1_" + diffName;
                    create = true;
                }
                // Line style is applied only to a new line or after a layout change, so manual
                // styling of existing lines is otherwise kept.
                if (create || changedLayout)
                {
                    Microsoft.Office.Interop.PowerPoint.LineFormat line1Format = line1.Line;

                    // Apply layout
                    XmlElement xLineLayout = (XmlElement)Layout.GetLayoutDiff(LayoutDiffArrow.Level).SelectSingleNode("line");
                    // Without a line element in the Level diff layout, a triangle arrowhead and
                    // the standard line style are used.
                    if (xLineLayout == null)
                    {
                        line1Format.EndArrowheadStyle = Microsoft.Office.Core.MsoArrowheadStyle.msoArrowheadTriangle;
                        SetLineStandard(line1Format);
                    }
                    else
                    {
                        FormatHelpers.FormatLine(line1Format, xLineLayout, "#000000", true, false);
                    }
                    Marshal.ReleaseComObject(line1Format);
                }
                // An existing line is only resized to zero width (column) or zero height (bar)
                // across the span between the two levels; its direction is not changed.
                if (!create)
                {
                    // Sizing
                    line1.SetLeft(this.chartType == ChartType.Column ? xLbl : Math.Min(wLeft, hTop));
                    line1.SetTop(this.chartType == ChartType.Column ? Math.Min(sLeft, sTop) : yLbl);
                    line1.SetWidth(this.chartType == ChartType.Column ? 0 : Math.Abs(hTop - wLeft));
                    line1.SetHeight(this.chartType == ChartType.Column ? Math.Abs(sTop - sLeft) : 0);
                }
                // Label positioning for diff values
                if (lblPos != "RM" && lblPos != "LM")
                {
                    string lblNewPos = lblPos;
                    // When the line is shorter than twice the label, a top or bottom label would
                    // not fit beside it and moves to the middle on the same side; for example, a
                    // 30-point line with a 20-point label turns RT into RM.
                    if ((this.chartType == ChartType.Column && line1.Height < shpDiffLbl.Height * 2) || (this.chartType == ChartType.Bar && line1.Width < shpDiffLbl.Width * 2))
                    {
                        if (lblPos == "RT" || lblPos == "RB")
                        {
                            lblNewPos = "RM";
                        }
                        if (lblPos == "LT" || lblPos == "LB")
                        {
                            lblNewPos = "LM";
                        }
                        // The collapsed position is written into the name, so the returned name,
                        // the label, the main line and the XML tag all use the new position.
                        diffName = diffName.Replace(lblPos, lblNewPos);
                        lblPos = lblNewPos;
                    }
                }
                shpDiffLbl.Name = "rendavo_wf_level_diff_lbl_" + diffName;
                line1.Name = "rendavo_wf_level_diff_line1_" + diffName;

                // Update diff arrow tags //////////////////////
                if (xDiffArrow != null)
                {
                    xDiffArrow.SetAttribute("name", diffName);
                }

                // Positioning
                float xLine = GetLevelDiffArrowPos(diffName);
                // oMargin is an int, so oMargin / 2 uses integer division; a zoomed margin of 5
                // gives an offset of 2.
                int oMargin = WaterfallHelpers.Zoom(4);
                if (this.chartType == ChartType.Column)
                {
                    line1.SetLeft(xLine);
                    // Column chart: the label starts just right of the line, which is where RM
                    // leaves it.
                    shpDiffLbl.SetLeft(xLine + oMargin);
                    if (lblPos != "RM")
                    {
                        // Define label center offset //////////////////////////
                        float lbl1Left = shpDiffLbl.Left;
                        float lbl1Top = shpDiffLbl.Top;
                        // A T position aligns the label's top with the line's top, inset by half a
                        // margin.
                        if (lblPos == "LT" || lblPos == "RT")
                        {
                            lbl1Top = line1.Top + oMargin / 2;
                        }
                        // A B position aligns the label's bottom with the line's bottom, inset by
                        // half a margin.
                        if (lblPos == "LB" || lblPos == "RB")
                        {
                            lbl1Top = line1.Top + line1.Height - shpDiffLbl.Height - oMargin / 2;
                        }
                        // Every L position moves the label to the left of the line; LM keeps the
                        // top set by CreateDiffLabel.
                        if (lblPos == "LT" || lblPos == "LM" || lblPos == "LB")
                        {
                            lbl1Left = line1.Left - shpDiffLbl.Width - oMargin;
                        }
                        shpDiffLbl.SetLeft(lbl1Left);
                        shpDiffLbl.SetTop(lbl1Top);
                    }
                }
                else
                {
                    line1.SetTop(xLine);
                    // Bar chart: the label sits above the horizontal line by default.
                    shpDiffLbl.SetTop(xLine - oMargin - shpDiffLbl.Height);
                    if (lblPos != "RM")
                    {
                        // Define label center offset //////////////////////////
                        float lbl1Left = shpDiffLbl.Left;
                        float lbl1Top = shpDiffLbl.Top;
                        // In a bar chart a T position puts the label at the line's right end and a
                        // B position at its left end.
                        if (lblPos == "LT" || lblPos == "RT")
                        {
                            lbl1Left = line1.Left + line1.Width - shpDiffLbl.Width - oMargin / 2;
                        }
                        if (lblPos == "LB" || lblPos == "RB")
                        {
                            lbl1Left = line1.Left + oMargin / 2;
                        }
                        // Every L position puts the label below the line instead of above it.
                        if (lblPos == "LT" || lblPos == "LM" || lblPos == "LB")
                        {
                            lbl1Top = line1.Top + oMargin;
                        }
                        shpDiffLbl.SetLeft(lbl1Left);
                        shpDiffLbl.SetTop(lbl1Top);
                    }
                }
                Marshal.ReleaseComObject(line1);
                Marshal.ReleaseComObject(shpDiffLbl);

                // Line 2
                sLeft = yRef;
                sTop = yDst;
                create = false;
                if (line2 == null)
                {
                    // Column: horizontal from the source bar's centre to xLine; bar: vertical at
                    // xSrc from the source's centre y to xLine.
                    line2 = (this.chartType == ChartType.Column ? pptCht.Shapes.AddLine(xSrc, sLeft, xLine, sLeft) : pptCht.Shapes.AddLine(xSrc, sLeft, xSrc, xLine));
                    create = true;
                }
                // Connectors get a fixed weight-1 black dash-dot style, applied only when new or
                // after a layout change.
                if (create || changedLayout)
                {
                    Microsoft.Office.Interop.PowerPoint.LineFormat line2Format = line2.Line;
                    line2Format.Weight = 1;
                    Microsoft.Office.Interop.PowerPoint.ColorFormat line2Color = line2Format.ForeColor;
                    line2Color.RGB = ColorHelpers.ToRgb(Color.Black);
                    Marshal.ReleaseComObject(line2Color);
                    line2Format.DashStyle = Microsoft.Office.Core.MsoLineDashStyle.msoLineDashDot;
                    Marshal.ReleaseComObject(line2Format);
                }
                // An existing connector is resized to the span between the point and the main
                // line, with zero size across.
                if (!create)
                {
                    line2.SetLeft(this.chartType == ChartType.Column ? Math.Min(xSrc, xLine) : xSrc);
                    line2.SetTop(this.chartType == ChartType.Column ? sLeft : Math.Min(sLeft, xLine));
                    line2.SetWidth(this.chartType == ChartType.Column ? Math.Abs(xLine - xSrc) : 0);
                    line2.SetHeight(this.chartType == ChartType.Column ? 0 : Math.Abs(xLine - sLeft));
                }
                // The name uses the final diffName, including any collapsed label position.
                line2.Name = "rendavo_wf_level_diff_line2_" + diffName;
                Marshal.ReleaseComObject(line2);

                // Line 3
                xSrc = xDst;
                sLeft = yDst;
                create = false;
                if (line3 == null)
                {
                    line3 = (this.chartType == ChartType.Column ? pptCht.Shapes.AddLine(xSrc, sLeft, xLine, sLeft) : pptCht.Shapes.AddLine(xSrc, sLeft, xSrc, xLine));
                    create = true;
                }
                if (create || changedLayout)
                {
                    Microsoft.Office.Interop.PowerPoint.LineFormat line3Format = line3.Line;
                    line3Format.Weight = 1;
                    Microsoft.Office.Interop.PowerPoint.ColorFormat line3Color = line3Format.ForeColor;
                    line3Color.RGB = ColorHelpers.ToRgb(Color.Black);
                    Marshal.ReleaseComObject(line3Color);
                    line3Format.DashStyle = Microsoft.Office.Core.MsoLineDashStyle.msoLineDashDot;
                    Marshal.ReleaseComObject(line3Format);
                }
                if (!create)
                {
                    line3.SetLeft(this.chartType == ChartType.Column ? Math.Min(xSrc, xLine) : xSrc);
                    line3.SetTop(this.chartType == ChartType.Column ? sLeft : Math.Min(sLeft, xLine));
                    line3.SetWidth(this.chartType == ChartType.Column ? Math.Abs(xLine - xSrc) : 0);
                    line3.SetHeight(this.chartType == ChartType.Column ? 0 : Math.Abs(xLine - sLeft));
                }
                line3.Name = "rendavo_wf_level_diff_line3_" + diffName;
                Marshal.ReleaseComObject(line3);

            }
            // Returns the name, which may differ from GetLevelDiffArrowExt's result when the label
            // position collapsed.
            return diffName;
        }
    }
}
