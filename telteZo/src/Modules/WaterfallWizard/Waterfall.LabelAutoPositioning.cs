/*
 * Places the data labels of a waterfall chart next to or inside their segments and records where
 * each one ended up. The column and bar variants walk every series' points in order, reversed when
 * the series direction is negative, and find each label shape by the prefix "rendavo_wf_lbl_" plus
 * the point name. Both carry row and col state from one point to the next, so labels that do not
 * fit alternate sides. The column variant sets only the horizontal position and the bar variant
 * only the vertical one. Each variant rebuilds dicLblPos with the final TextPosition per point
 * name. UpdateLabelsPositioningColumn reads dicLblPos for labels without a labelPosition
 * attribute, so it must run after AutoLabelsPositioningColumn; it then pushes left and right
 * labels apart vertically and draws leader lines to their segments.
 */
using telteZo.Helpers;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Point = System.Drawing.Point;


namespace telteZo.Modules.WaterfallWizard
{
    public partial class Waterfall
    {
        /// <summary>
        /// Positioniert die Datenlabels automatisch an jedem Segment (Säulen).
        /// Passt das Label ins Segment, wird es mittig oder innen gesetzt,
        /// sonst abwechselnd links oder rechts außerhalb des Segments.
        /// Ein labelPosition-Attribut im XmlLabel hat Vorrang.
        /// </summary>
        public void AutoLabelsPositioningColumn()
        {
            // Padding is scaled through WaterfallHelpers.Zoom and used for the inside placements.
            int padding = WaterfallHelpers.Zoom(2);
            // Origin of the chart frame; together with Shape.Width it tells when a label placed
            // outside would cross the frame's left or right edge.
            PointF pSH = GetShapePos();

            // A fresh dictionary on each call, so only positions from this run remain for
            // UpdateLabelsPositioningColumn and UpdateLabelColor.
            dicLblPos = new Dictionary<string, int>();


            foreach (int series in ptPropertys.Keys)
            {
                // The alternation state is reset for each series, so every series starts its
                // left/right cycle anew.
                bool lastLabelIsSmall = true;
                bool isSmall = true;
                int row = 0;
                int col = 0;
                bool first = true;

                Dictionary<int, PtProperty> pts = ptPropertys[series];

                List<int> pKeys = pts.Keys.ToList();
                // direction is indexed with series - 1, so series key 1 reads the first entry. A
                // negative value walks the points backwards, which changes which label starts each
                // alternation.
                if (direction[series - 1] < 0)
                {
                    pKeys.Reverse();
                }

                foreach (int idx in pKeys)
                {
                    PtProperty pt = pts[idx];

                    // Points without a label shape are skipped and leave row, col and first
                    // unchanged for the next point.
                    Shape shl = GetShape("rendavo_wf_lbl_" + pt.Name, false);
                    if (shl != null)
                    {

                        RectangleF r = pt.Rect;
                        // Horizontal centre of the segment, used for centred placement.
                        double cLeft = r.Left + r.Width / 2;
                        // True when the label is no taller than the segment, which forces a
                        // centred label below.
                        isSmall = (shl.Height <= r.Height);
                        // True when the segment is over 1.5 label heights tall; at the end of the
                        // step it becomes first for the next point. For example, a segment 30 high
                        // with a label 12 high gives 2.5, so true.
                        bool lastLblMINorMAXColl = (r.Height / shl.Height > 1.5);



                        // Fit test for inside placement: the segment must be more than twice the
                        // label's width and more than half its height. For example, width 40 with
                        // label width 15 gives 2.67, and height 10 with label height 12 gives
                        // 0.83, so the test is true.
                        lastLabelIsSmall = (r.Width / shl.Width > 2 && r.Height / shl.Height > 0.5);


                        // A label taller-fitting than its segment, or a fitting label right after
                        // a tall segment, restarts the cycle at the centre.
                        if ((first && lastLabelIsSmall) || isSmall)
                        {
                            row = 0;
                        }
                        else if (lastLabelIsSmall)
                        {
                            // Last 2 Columns
                            if (row == 0)
                            {
                                // Inside placements cycle 0 → 1, then 1 → -1 and -1 → 1, so
                                // consecutive fitting labels alternate between the right and left
                                // inner edges.
                                row = 1;
                            }
                            else if (row == -1)
                            {
                                row = 1;
                            }
                            else if (row == 1)
                            {
                                row = -1;
                            }
                        }
                        else
                        {
                            // For outside placement, row is moved off 0 so the label is not
                            // centred. col cycles 0 → -1 → 1 → -1, so the first outside label in a
                            // series goes to the left.
                            if (row == 0)
                            {
                                row = 1;
                            }

                            if (col == 0)
                            {
                                col = -1;
                            }
                            else if (col == -1)
                            {
                                col = 1;
                            }
                            else if (col == 1)
                            {
                                col = -1;
                            }
                        }


                        // Inside and centred placements keep Center. Only the outside branches
                        // switch to Left or Right.
                        TextPosition xlPos = TextPosition.Center;

                        if (lastLabelIsSmall)
                        {
                            // Only Left is set here; the label's vertical position is left as it
                            // was.
                            if (row == 0)
                            {
                                // Center
                                shl.SetLeft((float)cLeft - shl.Width / 2);
                            }
                            else if (row == -1)
                            {
                                // InsideBase
                                shl.SetLeft(r.Left + padding);
                            }
                            else if (row == +1)
                            {
                                // InsideEnd
                                shl.SetLeft((r.Left + r.Width) - shl.Width - padding);

                            }
                        }
                        else
                        {

                            // Reached with row 0 only when isSmall held but the width test failed,
                            // so the label is centred on the segment.
                            if (row == 0)
                            {
                                // Center
                                shl.SetLeft((float)cLeft - shl.Width / 2);
                            }
                            else if (col == -1)
                            {
                                // OutsideBase
                                shl.SetLeft(r.Left - shl.Width - 2);
                                // The label sits 2 points left of the segment.
                                xlPos = TextPosition.Left;
                                // If it would start left of the chart frame, it moves to the
                                // segment's right side, and col becomes 1 so the next outside
                                // label toggles back to the left.
                                if (shl.Left < pSH.X)
                                {
                                    shl.SetLeft((r.Left + r.Width));
                                    xlPos = TextPosition.Right;
                                    col = 1;
                                }
                            }
                            else if (col == 1)
                            {
                                // OutsideEnd
                                shl.SetLeft((r.Left + r.Width));
                                xlPos = TextPosition.Right;

                                // On overflow past the frame's right edge the label stays on the
                                // right. col is set to -1, so the next toggle yields 1 and the
                                // next outside label also goes right.
                                if (shl.Left + shl.Width > pSH.X + Shape.Width)
                                {
                                    shl.SetLeft((r.Left + r.Width));
                                    xlPos = TextPosition.Right;
                                    col = -1;
                                }
                            }
                        }

                        // The label's XML element can hold a labelPosition attribute that
                        // overrides the computed side.
                        XmlElement shapeXml = GetXmlElement(shl);
                        if (shapeXml != null)
                        {
                            // A stored value of 2 is replaced by the computed position and written
                            // back to the element. The read below then returns the computed value.
                            if (shapeXml.HasAttribute("labelPosition") &&
                                !string.IsNullOrEmpty(shapeXml.GetAttribute("labelPosition")) &&
                                FileHelpers.ParseInt(shapeXml.GetAttribute("labelPosition")) == 2
                            )
                            {
                                shapeXml.SetAttribute("labelPosition", ((int)xlPos).ToString());
                            }
                            // Any non-empty labelPosition wins over the computed xlPos; the parsed
                            // integer is cast straight to TextPosition.
                            if (shapeXml.HasAttribute("labelPosition") && !string.IsNullOrEmpty(shapeXml.GetAttribute("labelPosition")))
                            {
                                xlPos = (TextPosition)FileHelpers.ParseInt(shapeXml.GetAttribute("labelPosition"));
                            }
                        }

                        // Only the first entry per point name is kept if names repeat across
                        // series.
                        if (!dicLblPos.Keys.ToList().Contains(pt.Name)) dicLblPos.Add(pt.Name, (int)xlPos);

                        // Colouring gets the final position and the point as (index, series), so
                        // it runs after the XML override.
                        UpdateLabelColor(shl, xlPos, new Point(idx, series), pt);
                        // The next label is treated as the first of a run when this segment was
                        // tall (see lastLblMINorMAXColl).
                        first = lastLblMINorMAXColl;
                        // Brought to front so the label is drawn above the segment shapes.
                        shl.ZOrder(Microsoft.Office.Core.MsoZOrderCmd.msoBringToFront);
                    }

                    // Each COM reference taken by GetShape is released once per point.
                    if (shl != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(shl); }
                }
            }
        }

        /// <summary>
        /// Positioniert die Datenlabels automatisch an jedem Segment (Balken).
        /// Passt das Label ins Segment, wird es mittig oder innen gesetzt,
        /// sonst abwechselnd oberhalb oder unterhalb des Segments.
        /// Ein labelPosition-Attribut im XmlLabel hat Vorrang.
        /// </summary>
        public void AutoLabelsPositioningBar()
        {
            // Same padding scaling as the column variant, used for inside and outside vertical
            // offsets.
            int padding = WaterfallHelpers.Zoom(2);
            // The frame origin plus Shape.Height bound the vertical overflow checks below.
            PointF pSH = GetShapePos();

            // Rebuilt per call, as in the column variant.
            dicLblPos = new Dictionary<string, int>();

            // Common bar thickness h is taken from the first point of the first series in walk
            // order; both loops break at once. With no series or no points, h stays 0, cTop equals
            // r.Top and the fit test below is false.
            float h = 0f;
            foreach (int series in ptPropertys.Keys)
            {
                Dictionary<int, PtProperty> pts = ptPropertys[series];
                List<int> pKeys = pts.Keys.ToList();
                if (direction[series - 1] < 0) { pKeys.Reverse(); }

                foreach (int idx in pKeys)
                {
                    RectangleF r = pts[idx].Rect;
                    h = r.Height;
                    break;
                }

                break;
            }

            // Second pass does the placement, using h for every bar instead of each rect's own
            // height.
            foreach (int series in ptPropertys.Keys)
            {
                bool lastLabelIsSmall = true;
                bool isSmall = true;
                int row = 0;
                int col = 0;
                bool first = true;

                Dictionary<int, PtProperty> pts = ptPropertys[series];
                List<int> pKeys = pts.Keys.ToList();
                if (direction[series - 1] < 0) { pKeys.Reverse(); }

                foreach (int idx in pKeys)
                {
                    PtProperty pt = pts[idx];

                    Shape shl = GetShape("rendavo_wf_lbl_" + pt.Name, false);
                    if (shl != null)
                    {
                        RectangleF r = pt.Rect;
                        // Vertical centre of the bar from its top plus half of the common
                        // thickness h.
                        double cTop = r.Top + h / 2;
                        // True when the label is no wider than the bar; such labels are centred
                        // below whatever row holds.
                        isSmall = (shl.Width <= r.Width);

                        // Fit test for inside placement: h must exceed 0.7 label heights and the
                        // bar must exceed 0.66 label widths. For example, h 20 with label height
                        // 14 gives 1.43, and width 30 with label width 40 gives 0.75, so the test
                        // is true.
                        lastLabelIsSmall = (h / shl.Height > 0.7 && r.Width / shl.Width > 0.66);


                        // Unlike the column variant, this reset is not followed by else. A fitting
                        // label then goes through the cycle below, so row 0 becomes 1 right away.
                        if ((first && lastLabelIsSmall) || isSmall)
                        {
                            row = 0;
                        }

                        if (lastLabelIsSmall)
                        {
                            // Last 2 Rows
                            if (row == 0)
                            {
                                // Cycle 0 → 1, 1 → -1, -1 → 1. Combined with the reset above, a
                                // fitting label never keeps row 0.
                                row = 1;
                            }
                            else if (row == -1)
                            {
                                row = 1;
                            }
                            else if (row == 1)
                            {
                                row = -1;
                            }
                        }
                        else
                        {
                            // Outside case: row is moved off 0, and col cycles 0 → -1 → 1 → -1, so
                            // the first outside label goes above the bar.
                            if (row == 0)
                            {
                                row = 1;
                            }

                            if (col == 0)
                            {
                                col = -1;
                            }
                            else if (col == -1)
                            {
                                col = 1;
                            }
                            else if (col == 1)
                            {
                                col = -1;
                            }
                        }


                        // Center stays for inside placements; outside ones switch to Top or
                        // Bottom.
                        TextPosition xlPos = TextPosition.Center;

                        if (lastLabelIsSmall)
                        {
                            // Centring happens through isSmall, because row is never 0 here. For
                            // example, a label that passes the fit test but is wider than the bar
                            // goes to InsideEnd (row 1) after a reset.
                            if (row == 0 || isSmall)
                            {
                                // Center
                                shl.SetTop((float)cTop - shl.Height / 2);
                            }
                            else if (row == -1)
                            {
                                // InsideBase
                                shl.SetTop(r.Top + padding);
                            }
                            else if (row == +1)
                            {
                                // InsideEnd
                                shl.SetTop((r.Top + h) - shl.Height - padding);

                            }
                        }
                        else
                        {

                            // col is never 0 at this point, because the cycle above always moves
                            // it to -1 or 1.
                            if (col == -1)
                            {
                                // OutsideBase
                                shl.SetTop(r.Top - shl.Height - padding);
                                xlPos = TextPosition.Top;
                                // A label that would rise above the chart frame moves below the
                                // bar, and col becomes 1 so the next toggle goes back above.
                                if (shl.Top < pSH.Y)
                                {
                                    shl.SetTop((r.Top + h));
                                    xlPos = TextPosition.Bottom;
                                    col = 1;
                                }
                            }
                            else if (col == 1)
                            {
                                // OutsideEnd
                                shl.SetTop((r.Top + h));
                                xlPos = TextPosition.Bottom;

                                // On overflow past the frame bottom the label stays below. col
                                // becomes -1, so the next outside label also toggles to below.
                                if (shl.Top + shl.Height > pSH.Y + Shape.Height)
                                {
                                    shl.SetTop((r.Top + h));
                                    xlPos = TextPosition.Bottom;
                                    col = -1;
                                }
                            }
                        }


                        XmlElement shapeXml = GetXmlElement(shl);
                        if (shapeXml != null)
                        {
                            // As in the column variant, a stored 2 is replaced by the computed
                            // position before the attribute is read back.
                            if (shapeXml.HasAttribute("labelPosition") &&
                                !string.IsNullOrEmpty(shapeXml.GetAttribute("labelPosition")) &&
                                FileHelpers.ParseInt(shapeXml.GetAttribute("labelPosition")) == 2)
                            {
                                shapeXml.SetAttribute("labelPosition", ((int)xlPos).ToString());
                            }
                            if (shapeXml.HasAttribute("labelPosition") && !string.IsNullOrEmpty(shapeXml.GetAttribute("labelPosition")))
                            {
                                xlPos = (TextPosition)FileHelpers.ParseInt(shapeXml.GetAttribute("labelPosition"));
                            }
                        }

                        // The first entry per point name wins; this feeds later steps that read
                        // dicLblPos.
                        if (!dicLblPos.Keys.ToList().Contains(pt.Name)) dicLblPos.Add(pt.Name, (int)xlPos);

                        UpdateLabelColor(shl, xlPos, new Point(idx, series), pt);
                        // Here the next label counts as first only when this label was narrower
                        // than its bar.
                        first = isSmall;
                        shl.ZOrder(Microsoft.Office.Core.MsoZOrderCmd.msoBringToFront);
                    }

                    // Releases the label's COM reference for this point.
                    if (shl != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(shl); }
                }
            }
        }

        /// <summary>
        /// Spreads out the labels that AutoLabelsPositioningColumn put to the Left or Right of
        /// their columns, so that neighbours on the same side no longer overlap vertically. It then
        /// draws a leader line from each moved label to its segment. Labels without a labelPosition
        /// attribute need an entry in dicLblPos, or the lookup below throws.
        /// </summary>
        public void UpdateLabelsPositioningColumn()
        {
            // padding and the fixed 2-point offset are used for horizontal offsets when labels are
            // reapplied.
            int padding = WaterfallHelpers.Zoom(2);
            // Optional XML formatting for leader lines; when it is null the lines are made black.
            XmlElement xLine = Layout.xChartLabelsLine;


            // Each series is processed on its own, so labels of different series are never
            // compared for overlap.
            foreach (int series in ptPropertys.Keys)
            {
                // Erst alle Labels auslesen und sortieren in
                // dictLabels - Alle Label Shapes mit Position und Size
                // dictLabelsBaseLine - Alle Labels Shapes mit Position Left
                // dictLabelsTopLine - Alle Labels Shapes mit Position Right
                // Folgend sind die alle Labels neu zu sortieren
                Dictionary<string, RectangleF> dictLabelsBaseLine = new Dictionary<string, RectangleF>();
                // Labels placed Right go here; the comments above name it the top line.
                Dictionary<string, RectangleF> dictLabelsTopLine = new Dictionary<string, RectangleF>();
                // Segment rect per point name; it is the target end of each leader line.
                Dictionary<string, RectangleF> dictLabels = new Dictionary<string, RectangleF>();


                Dictionary<int, PtProperty> pts = ptPropertys[series];
                foreach (int idx in pts.Keys)
                {
                    PtProperty pt = pts[idx];
                    Shape shl = GetShape("rendavo_wf_lbl_" + pt.Name, false);
                    if (shl != null)
                    {
                        RectangleF r = pt.Rect;


                        // Points are walked in key order without the direction reversal used by
                        // the positioning methods.
                        if (!dictLabels.Keys.ToList().Contains(pt.Name)) dictLabels.Add(pt.Name, r);

                        // Entweder Base or Top; im XmlNode, ein Attribut,
                        // das definiert auf welcher Seite der Label soll fixiert werden
                        TextPosition xlPos = TextPosition.Center;
                        // The XML attribute takes precedence; otherwise the value stored by the
                        // auto-positioning pass is used.
                        XmlElement shapeXml = GetXmlElement(shl);
                        if (shapeXml != null && shapeXml.HasAttribute("labelPosition") && !string.IsNullOrEmpty(shapeXml.GetAttribute("labelPosition")))
                        {
                            xlPos = (TextPosition)FileHelpers.ParseInt(shapeXml.GetAttribute("labelPosition"));
                        }
                        else
                        {
                            // Throws KeyNotFoundException when the point had no label during the
                            // last AutoLabelsPositioningColumn run.
                            xlPos = (TextPosition)dicLblPos[pt.Name];
                        }
                        // GetLabelRect supplies the label rectangle the overlap passes work on,
                        // based on the segment, the point and the chosen side.
                        RectangleF rng = GetLabelRect(shl, r, new Point(idx, series), xlPos);

                        // Only Left and Right labels are collected. Centred or other positions are
                        // neither moved nor given a line.
                        if (xlPos == TextPosition.Left)
                        {
                            if (!dictLabelsBaseLine.Keys.ToList().Contains(pt.Name)) dictLabelsBaseLine.Add(pt.Name, rng);
                        }
                        else if (xlPos == TextPosition.Right)
                        {
                            if (!dictLabelsTopLine.Keys.ToList().Contains(pt.Name)) dictLabelsTopLine.Add(pt.Name, rng);
                        }

                        // Brings every found label to the front, even those not collected.
                        shl.ZOrder(Microsoft.Office.Core.MsoZOrderCmd.msoBringToFront);
                    }

                    if (shl != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(shl); }
                }

                //Hiernach wird Stückweise das Label orientiert und jeweils eine Leitlinie ergänzt
                //Vorher werden die Label sortiert per Positionslage in den jeweiligen Dictionaries
                //Diese holen die aktuelle Label-Position ab und orientieren sie linear zueinander,
                //sodass diese nicht mehr überlappen. Ab der Mitte wird die Orientierung
                //festgelegt und die überlappenden Labels werden nachjustiert
                Dictionary<string, float> dictLabelsBaseLineTop = new Dictionary<string, float>();
                Dictionary<string, float> dictLabelsTopLineTop = new Dictionary<string, float>();

                //Mitte von dictLabelsBaseLine und dictLabelsTopLine bestimmen
                int rndBase = dictLabelsBaseLine.Count / 2;
                // Middle index rndBase equals the count divided by two, rounded up: 5 labels give
                // 3, 4 give 2 and 0 give 0. The passes below start adjusting at this position.
                if (dictLabelsBaseLine.Count % 2 == 1)
                {
                    rndBase += 1;
                }

                int rndTop = dictLabelsTopLine.Count / 2;
                if (dictLabelsTopLine.Count % 2 == 1)
                {
                    rndTop += 1;
                }



                //SORT
                //TOP-DOWN
                {
                    // Top-down pass: from the middle label on, each label is pushed below its
                    // predecessor when they touch or overlap. Labels before the middle are only
                    // used as rPrev.
                    int i = 1;
                    RectangleF rPrev = new RectangleF();

                    foreach (string key in dictLabelsBaseLine.Keys)
                    {
                        RectangleF r1 = dictLabelsBaseLine[key];

                        // Only positions from rndBase on are recorded, so the top-down pass
                        // settles the lower half.
                        if (i >= rndBase)
                        {
                            //Problem -> Labels sind von oben her zu nahe aneinander
                            if (i > rndBase && r1.Top <= rPrev.Bottom)
                            {
                                // The shift puts the top 1 point below the previous bottom. For
                                // example, previous bottom 100 and top 95 give dif 5 and a new top
                                // of 101.
                                float dif = rPrev.Bottom - r1.Top;
                                r1 = new RectangleF(r1.Left, r1.Top + dif + 1, r1.Width, r1.Height);
                            }

                            // Stores the vertical centre, not the top, which is turned back into a
                            // top when applied.
                            dictLabelsBaseLineTop.Add(key, r1.Top + r1.Height / 2);
                        }

                        // rPrev takes the shifted rect, so the pushes accumulate down the chain.
                        rPrev = r1;

                        i++;
                    }
                    // With an even count the shifted rects are written back, so the bottom-up pass
                    // starts from them. With an odd count it works on the unshifted rects.
                    if (dictLabelsBaseLine.Count % 2 == 0)
                    {
                        foreach (string key in dictLabelsBaseLineTop.Keys)
                        {
                            float valTop = dictLabelsBaseLineTop[key];
                            RectangleF r1 = dictLabelsBaseLine[key];
                            dictLabelsBaseLine[key] = new RectangleF(r1.Left, valTop - r1.Height / 2, r1.Width, r1.Height);
                        }
                    }
                }



                //SORT
                //TOP-DOWN
                {
                    // Same top-down pass for the labels placed Right.
                    int i = 1;
                    RectangleF rPrev = new RectangleF();

                    foreach (string key in dictLabelsTopLine.Keys)
                    {
                        RectangleF r1 = dictLabelsTopLine[key];

                        if (i >= rndTop)
                        {
                            //Problem -> Labels sind von oben her zu nahe aneinander
                            if (i > rndTop && r1.Top <= rPrev.Bottom)
                            {
                                float dif = rPrev.Bottom - r1.Top;
                                r1 = new RectangleF(r1.Left, r1.Top + dif + 1, r1.Width, r1.Height);
                            }

                            dictLabelsTopLineTop.Add(key, r1.Top + r1.Height / 2);
                        }

                        rPrev = r1;

                        i++;
                    }
                    // Even-count write-back, as for the left labels.
                    if (dictLabelsTopLine.Count % 2 == 0)
                    {
                        foreach (string key in dictLabelsTopLineTop.Keys)
                        {
                            float valTop = dictLabelsTopLineTop[key];
                            RectangleF r1 = dictLabelsTopLine[key];
                            dictLabelsTopLine[key] = new RectangleF(r1.Left, valTop - r1.Height / 2, r1.Width, r1.Height);
                        }
                    }
                }



                //TOP-DOWN
                foreach (string key in dictLabelsBaseLineTop.Keys)
                {
                    // Applies the top-down result to the left-side labels and redraws their leader
                    // lines.
                    float valTop = dictLabelsBaseLineTop[key];

                    RectangleF r1 = dictLabelsBaseLine[key];

                    Shape shl = GetShape("rendavo_wf_lbl_" + key, false);
                    // The recorded centre is turned back into a top using the label rect's height.
                    shl.SetTop(valTop - r1.Height / 2);
                    // Left-side labels sit 2 points further left in this pass; the bottom-up pass
                    // uses padding instead.
                    shl.SetLeft(r1.Left - 2);

                    // The line starts at the middle of the label's right edge.
                    float xOrd = shl.Left + shl.Width;
                    float yOrd = shl.Top + shl.Height / 2;

                    // The line ends at the middle of the segment's left edge.
                    RectangleF r2 = dictLabels[key];
                    float lft = r2.Left;
                    float tp = r2.Top + r2.Height / 2;


                    Shape shaL = GetShape("rendavo_wf_lbl_line_" + key, false);
                    // Any existing line for this label is deleted first, so repeated runs do not
                    // stack lines.
                    if (shaL != null) { WaterfallWizard.DeleteAndReleaseShape(shaL); }

                    // A line is drawn only when a gap exists between the label's right edge and
                    // the segment; a label that still touches or overlaps the segment keeps no
                    // line.
                    if (xOrd < lft)
                    {
                        // Add Line
                        shaL = pptCht.Shapes.AddLine(xOrd, yOrd, lft, tp);

                        // The name matches the lookup above, so the next run can find and remove
                        // this line.
                        shaL.Name = "rendavo_wf_lbl_line_" + key;

                        LineFormat shaLL = shaL.Line;
                        // FormatLine receives "#000000" as its default colour alongside the XML
                        // formatting.
                        if (xLine != null)
                        {
                            FormatHelpers.FormatLine(shaLL, xLine, "#000000", false, false);
                        }
                        else
                        {
                            ColorFormat shaLLFc = shaLL.ForeColor;
                            // The colour is written only when it differs from black.
                            if (shaLLFc.RGB != Color.Black.ToRgb()) shaLLFc.RGB = Color.Black.ToRgb();
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(shaLLFc);
                        }

                        // The line's COM objects are released after formatting.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shaLL);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shaL);
                    }


                    // Releases the label taken by GetShape for this key.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shl);
                }

                //TOP-DOWN
                foreach (string key in dictLabelsTopLineTop.Keys)
                {
                    // Applies the top-down result to the right-side labels.
                    float valTop = dictLabelsTopLineTop[key];

                    RectangleF r1 = dictLabelsTopLine[key];

                    Shape shl = GetShape("rendavo_wf_lbl_" + key, false);
                    shl.SetTop(valTop - r1.Height / 2);
                    // Right-side labels are offset by padding here and by 2 points in the
                    // bottom-up pass.
                    shl.SetLeft(r1.Left + padding);

                    // The line starts at the middle of the label's left edge and ends at the
                    // middle of the segment's right edge.
                    float xOrd = shl.Left;
                    float yOrd = shl.Top + shl.Height / 2;

                    RectangleF r2 = dictLabels[key];
                    float rt = r2.Left + r2.Width;
                    float tp = r2.Top + r2.Height / 2;



                    Shape shaL = GetShape("rendavo_wf_lbl_line_" + key, false);
                    if (shaL != null) { WaterfallWizard.DeleteAndReleaseShape(shaL); }

                    // A line is drawn only when the segment's right edge lies left of the label.
                    if (rt < xOrd)
                    {
                        // Add Line
                        shaL = pptCht.Shapes.AddLine(xOrd, yOrd, rt, tp);

                        shaL.Name = "rendavo_wf_lbl_line_" + key;

                        LineFormat shaLL = shaL.Line;
                        if (xLine != null)
                        {
                            FormatHelpers.FormatLine(shaLL, xLine, "#000000", false, false);
                        }
                        else
                        {
                            ColorFormat shaLLFc = shaLL.ForeColor;
                            if (shaLLFc.RGB != Color.Black.ToRgb()) shaLLFc.RGB = Color.Black.ToRgb();
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(shaLLFc);
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shaLL);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shaL);


                    }


                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shl);
                }



                //RE-SORT
                {
                    // Second round, which settles the upper half by walking each side from the
                    // bottom up.
                    dictLabelsBaseLineTop = new Dictionary<string, float>();
                    dictLabelsTopLineTop = new Dictionary<string, float>();



                    //CONVERT
                    List<string> lstBaseLineKeys = new List<string>();
                    foreach (KeyValuePair<string, RectangleF> kvp in dictLabelsBaseLine)
                    {
                        lstBaseLineKeys.Add(kvp.Key);
                    }

                    List<string> lstTopLineKeys = new List<string>();
                    foreach (KeyValuePair<string, RectangleF> kvp in dictLabelsTopLine)
                    {
                        lstTopLineKeys.Add(kvp.Key);
                    }

                    //Reverse
                    lstBaseLineKeys.Reverse();
                    // Reversing the key lists makes the walk start at the last label, so the same
                    // rndBase now counts from the bottom end.
                    lstTopLineKeys.Reverse();



                    //SORT
                    //BOTTOM-UP
                    {
                        // For 4 labels k1..k4, the walk is k4, k3, k2, k1; k3 is recorded
                        // unshifted, then k2 and k1 are lifted above their successors. The
                        // top-down pass recorded k2, k3 and k4.
                        int i = 1;
                        RectangleF rPrev = new RectangleF();

                        foreach (string key in lstBaseLineKeys)
                        {
                            RectangleF r1 = dictLabelsBaseLine[key];

                            // The middle label and the ones above it are recorded, so the two
                            // rounds overlap only around the middle.
                            if (i >= rndBase)
                            {
                                //Problem -> Labels sind von unten her zu nahe aneinander
                                if (i > rndBase && r1.Bottom >= rPrev.Top)
                                {
                                    // The shift lifts the bottom to 1 point above the next label's
                                    // top. For example, a bottom of 55 against a top of 50 gives
                                    // dif 5, so the label rises by 6 and its bottom becomes 49.
                                    float dif = r1.Bottom - rPrev.Top;
                                    r1 = new RectangleF(r1.Left, r1.Top - dif - 1, r1.Width, r1.Height);
                                }

                                dictLabelsBaseLineTop.Add(key, r1.Top + r1.Height / 2);
                            }

                            rPrev = r1;

                            i++;
                        }



                        // Counter and predecessor are reset before the right-side walk.
                        i = 1;
                        rPrev = new RectangleF();

                        foreach (string key in lstTopLineKeys)
                        {
                            RectangleF r1 = dictLabelsTopLine[key];

                            if (i >= rndTop)
                            {
                                //Problem -> Labels sind von unten her zu nahe aneinander
                                if (i > rndTop && r1.Bottom >= rPrev.Top)
                                {
                                    float dif = r1.Bottom - rPrev.Top;
                                    r1 = new RectangleF(r1.Left, r1.Top - dif - 1, r1.Width, r1.Height);
                                }

                                dictLabelsTopLineTop.Add(key, r1.Top + r1.Height / 2);
                            }

                            rPrev = r1;

                            i++;
                        }
                    }
                }



                //BOTTOM-UP
                foreach (string key in dictLabelsBaseLineTop.Keys)
                {
                    // Applies the bottom-up result to the left-side labels, redrawing their lines
                    // in the same way as the top-down apply.
                    float valTop = dictLabelsBaseLineTop[key];

                    RectangleF r1 = dictLabelsBaseLine[key];

                    Shape shl = GetShape("rendavo_wf_lbl_" + key, false);
                    shl.SetTop(valTop - r1.Height / 2);
                    // This pass offsets left-side labels by padding instead of the 2 points used
                    // top-down.
                    shl.SetLeft(r1.Left - padding);

                    float xOrd = shl.Left + shl.Width;
                    float yOrd = shl.Top + shl.Height / 2;

                    RectangleF r2 = dictLabels[key];
                    float lft = r2.Left;
                    float tp = r2.Top + r2.Height / 2;



                    Shape shaL = GetShape("rendavo_wf_lbl_line_" + key, false);
                    if (shaL != null) { WaterfallWizard.DeleteAndReleaseShape(shaL); }

                    // Same gap test as above: a line only when the label ends left of the segment.
                    if (xOrd < lft)
                    {
                        // Add Line
                        shaL = pptCht.Shapes.AddLine(xOrd, yOrd, lft, tp);

                        shaL.Name = "rendavo_wf_lbl_line_" + key;

                        LineFormat shaLL = shaL.Line;
                        if (xLine != null)
                        {
                            FormatHelpers.FormatLine(shaLL, xLine, "#000000", false, false);
                        }
                        else
                        {
                            ColorFormat shaLLFc = shaLL.ForeColor;
                            if (shaLLFc.RGB != Color.Black.ToRgb()) shaLLFc.RGB = Color.Black.ToRgb();
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(shaLLFc);
                        }

                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shaLL);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shaL);
                    }


                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shl);
                }

                //BOTTOM-UP
                foreach (string key in dictLabelsTopLineTop.Keys)
                {
                    // Applies the bottom-up result to the right-side labels.
                    float valTop = dictLabelsTopLineTop[key];

                    RectangleF r1 = dictLabelsTopLine[key];

                    Shape shl = GetShape("rendavo_wf_lbl_" + key, false);
                    shl.SetTop(valTop - r1.Height / 2);
                    // A fixed 2-point offset here, against padding in the top-down apply.
                    shl.SetLeft(r1.Left + 2);



                    float xOrd = shl.Left;
                    float yOrd = shl.Top + shl.Height / 2;

                    RectangleF r2 = dictLabels[key];

                    float rt = r2.Left + r2.Width;
                    float tp = r2.Top + r2.Height / 2;




                    Shape shaL = GetShape("rendavo_wf_lbl_line_" + key, false);
                    if (shaL != null) { WaterfallWizard.DeleteAndReleaseShape(shaL); }

                    // A line only when the segment's right edge is left of the label's left edge.
                    if (rt < xOrd)
                    {
                        // Add Line
                        shaL = pptCht.Shapes.AddLine(xOrd, yOrd, rt, tp);
                        shaL.Name = "rendavo_wf_lbl_line_" + key;

                        LineFormat shaLL = shaL.Line;
                        if (xLine != null)
                        {
                            FormatHelpers.FormatLine(shaLL, xLine, "#000000", false, false);
                        }
                        else
                        {
                            ColorFormat shaLLFc = shaLL.ForeColor;
                            if (shaLLFc.RGB != Color.Black.ToRgb()) shaLLFc.RGB = Color.Black.ToRgb();
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(shaLLFc);
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shaLL);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shaL);


                    }


                    // Releases the label for this key; the line objects were released inside the
                    // branch.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shl);
                }
            }
        }
    }
}
