using telteZo.Helpers;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using Point = System.Drawing.Point;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace telteZo.Modules.WaterfallWizard
{
    ///<summary>
    /// Provides the data structure for the waterfall chart
    /// and provides the methods for data input, rendering and saving of the waterfall chart.
    ///</summary>
    public partial class Waterfall
    {
        /// <summary>
        /// Searches all shapes in the current chart for a diff arrow whose name
        /// starts with <paramref name="ident"/> and whose screen coordinates contain <paramref name="position"/>.
        /// Label arrows are preferred, then arrows of the same type and extension as <paramref name="selName"/>.
        /// Returns the name of the match, or an empty string if nothing is found.
        /// </summary>
        /// <param name="ident">The name prefix to search for.</param>
        /// <param name="selName">The name of the currently selected arrow, or an empty string.</param>
        /// <param name="position">The screen position to check containment for.</param>
        /// <returns>Name of the matching shape, or empty string.</returns>
        public string GetDiffArrowNameInPosition(string ident, string selName, System.Drawing.Point position)
        {
            // The selected arrow's extension is read once up front, so the ranking below can
            // compare each hit against it without parsing the selected name again.
            var selExt = selName.Length > 0 ? GetExt(selName) : "";
            PointF shapePos = GetShapePos();
            var result = "";
            var foundDiffShapes = new List<string>();
            DocumentWindow pptWindow = null;

            try
            {
                pptWindow = telteZo.Helpers.PowerPointHelpers.PptApp.ActiveWindow;

                var shapes = pptCht.Shapes;

                // Shapes are walked from the highest index down to 1, because COM collections are
                // 1-based. On equal ranking the hit found last, which is the lowest index, ends up
                // in result.
                for (var i = shapes.Count; i > 0; i--)
                {
                    var shape = shapes[i];
                    if (shape.Name.StartsWith(ident))
                    {
                        // Shape coordinates are in points relative to the chart, so the chart
                        // offset is added before converting to screen pixels. Only after that can
                        // they be compared with the mouse position.
                        int xTopLeft = pptWindow.PointsToScreenPixelsX(shape.Left + shapePos.X);
                        int xBotRight = pptWindow.PointsToScreenPixelsX(shape.Left + shape.Width + shapePos.X);

                        // A 2-pixel tolerance on each side lets the pointer catch thin arrows. For
                        // example, an arrow spanning pixels 100 to 104 also matches a pointer at
                        // 98 or 106.
                        if (position.X >= xTopLeft - 2 && position.X <= xBotRight + 2)
                        {
                            // The Y bounds are only converted once X already matches, which saves
                            // interop calls for shapes that are out of range anyway.
                            int yTopLeft = pptWindow.PointsToScreenPixelsY(shape.Top + shapePos.Y);
                            int yBotRight = pptWindow.PointsToScreenPixelsY(shape.Top + shape.Height + shapePos.Y);

                            if (position.Y >= yTopLeft - 2 && position.Y <= yBotRight + 2)
                            {
                                // The name string is copied before the COM reference is released,
                                // so result and the list stay valid afterwards.
                                result = shape.Name;
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                                shape = null;
                                foundDiffShapes.Add(result);
                            }
                        }
                    }

                    // This release runs for every shape that was not already released above.
                    if (shape != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                    }
                }

                // An exception thrown in the loop skips this release. It is logged, and whatever
                // was found before the exception is still ranked and returned.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (pptWindow != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pptWindow);
                }
            }

            // we have found more then one diff shape arrow or different arrow types, 
            // perfer the label arrow 
            if (foundDiffShapes.Count > 1)
            {
                foreach (var diff in foundDiffShapes)
                {
                    // The name test is on a substring, so any hit whose name contains "_lbl" wins,
                    // no matter which arrow is selected.
                    if (diff.Contains("_lbl"))
                    {
                        GetExt(diff);
                        return diff; // Return the label version
                    }
                }
            }

            // if the seleted arrow overlaps with another arrow, we will prefer the same arrow type. 
            // for example: if a total arrow and a stack arrow overlaps and we want to select the value arrow of the total arrow,
            // normally it would select the stack arrow 
            if (selName.Length > 0 && foundDiffShapes.Count > 1)
            {
                // Any name without "_total_" counts as a stack arrow. This includes names of other
                // arrow kinds, which fall into the stack group as well.
                var argType = selName.Contains("_total_") ? LayoutDiffArrow.Total : LayoutDiffArrow.Level;

                foreach (var diff in foundDiffShapes)
                {
                    var diffType = diff.Contains("_total_") ? LayoutDiffArrow.Total : LayoutDiffArrow.Level;

                    // Both the extension and the total/stack type have to match before an
                    // overlapping arrow is preferred over the default hit.
                    if (GetExt(diff) == selExt && argType == diffType)
                    {
                        return diff; // Return the arrow with the same extension as the selected one
                    }
                }
            }

            // If none of the preferences apply, the last hit in the loop order is returned, or an
            // empty string if nothing was hit.
            return result;
        }

        /// <summary>
        /// Finds the shape in the active chart whose name starts with
        /// "rendavo_wf_cagr_diff_" and which is either a label containing <paramref name="position"/>
        /// or a line passing near <paramref name="position"/>.
        /// </summary>
        /// <param name="position">Screen position to test against.</param>
        /// <returns>The name of the matching shape, or an empty string if none is found.</returns>
        public string GetCagrDiffArrowNameInPosition(System.Drawing.Point position)
        {
            // Unlike the diff arrow search, there is no ranking here. Each new hit overwrites
            // result, so the last matching shape in the loop order wins.
            PointF shapePos = GetShapePos();

            var result = "";
            DocumentWindow pptWindow = null;

            try
            {
                pptWindow = telteZo.Helpers.PowerPointHelpers.PptApp.ActiveWindow;

                var shapes = pptCht.Shapes;

                for (var i = shapes.Count; i > 0; i--)
                {
                    var shape = shapes[i];

                    if (shape.Name.StartsWith("rendavo_wf_cagr_diff_"))
                    {
                        // Label shapes are hit-tested with their bounding box plus 2 pixels. Line
                        // shapes are tested against the actual diagonal further down.
                        if (shape.Name.Contains("_lbl_"))
                        {
                            int xTopLeft = pptWindow.PointsToScreenPixelsX(shape.Left + shapePos.X);
                            int xBotRight = pptWindow.PointsToScreenPixelsX(shape.Left + shape.Width + shapePos.X);

                            if (position.X >= xTopLeft - 2 && position.X <= xBotRight + 2)
                            {
                                int yTopLeft = pptWindow.PointsToScreenPixelsY(shape.Top + shapePos.Y);
                                int yBotRight = pptWindow.PointsToScreenPixelsY(shape.Top + shape.Height + shapePos.Y);

                                if (position.Y >= yTopLeft - 2 && position.Y <= yBotRight + 2)
                                {
                                    result = shape.Name;
                                }
                            }
                        }
                        else if (shape.Name.Contains("_line1_"))
                        {
                            // The extension is expected to hold at least three '_'-separated
                            // parts, with parts 1 and 2 being column indexes. Any other format
                            // makes int.Parse or the indexer throw, and the error is caught and
                            // logged below.
                            var xColLocation = GetColumnsLocationRaw();
                            var ext = GetExt(shape.Name);
                            var values = ext.Split('_');
                            var col1 = int.Parse(values[1]);
                            var col2 = int.Parse(values[2]);

                            // must the point be on this position between 4 pixecls
                            var startTopDown =
                                    chartType == ChartType.Column ?
                                        xColLocation[Math.Min(col1, col2)].Up > xColLocation[Math.Max(col1, col2)].Up
                                    :
                                        xColLocation[Math.Min(col1, col2)].Up < xColLocation[Math.Max(col1, col2)].Up;
                            // The bounding box alone cannot tell which way the diagonal runs. The
                            // relative height of the two columns decides whether the line starts
                            // at the bottom-left or the top-left corner, and the comparison is
                            // flipped for bar charts.
                            var start = startTopDown ? new PointF(shape.Left, shape.Top + shape.Height) : new PointF(shape.Left, shape.Top);

                            var end = startTopDown ? new PointF(shape.Left + shape.Width, shape.Top) : new PointF(shape.Left + shape.Width, shape.Top + shape.Height);

                            // Convert to screen pixels
                            int startX = pptWindow.PointsToScreenPixelsX(start.X + shapePos.X);
                            int endX = pptWindow.PointsToScreenPixelsX(end.X + shapePos.X);

                            int startY = pptWindow.PointsToScreenPixelsY(start.Y + shapePos.Y);
                            int endY = pptWindow.PointsToScreenPixelsY(end.Y + shapePos.Y);

                            // Both ends are in screen pixels here, matching the space of the mouse
                            // position.
                            var startPoint = new PointF(startX, startY);
                            var endPoint = new PointF(endX, endY);

                            // Check if position is sufficiently near the line
                            RectangleF lineRect = new RectangleF(position.X - 4, position.Y - 4, 8, 8);
                            // A line passes as "near" when it crosses an 8x8 pixel box centred on
                            // the pointer, which means within about 4 pixels on each axis.
                            var isOver = WaterfallHelpers.LineIntersectsRect(startPoint, endPoint, lineRect);

                            if (isOver)
                            {
                                result = shape.Name;
                            }
                        }
                    }

                    // The shape is released on every pass whether or not it matched. Only the name
                    // string is kept.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                }

                System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (pptWindow != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pptWindow);
                }
            }

            return result;
        }

        /// <summary>
        /// Searches all shapes in the current chart whose name starts with
        /// "rendavo_wf_level_diff_line2_" or "rendavo_wf_level_diff_line3_" and whose end points
        /// lie within a small sticky area around <paramref name="position"/>.
        /// </summary>
        /// <param name="position">Screen position to test against.</param>
        /// <returns>
        /// A <see cref="DragLevelMarker"/> containing the matched shape's name
        /// and its sticky area rectangle, or an empty <see cref="DragLevelMarker"/>
        /// (name = "", rect = <see cref="RectangleF.Empty"/>) if nothing matches.
        /// </returns>
        public DragLevelMarker GetLevelDiffArrowDragMarkerInPosition(System.Drawing.Point position)
        {
            // Returns at the first marker hit, and reports the sticky rectangle of that hit so the
            // caller can keep dragging within it.
            PointF shapePos = GetShapePos();

            // The sticky area rectangle of the matched shape.
            var rc = RectangleF.Empty;
            var name = "";

            try
            {
                var dragSize = 20;
                // The grab area is a quarter of the zoomed 20-unit drag size. For example, if Zoom
                // returns 40, then stickyArea is 10 and each end gets a 10x10 box centred on it.
                int stickyArea = WaterfallHelpers.Zoom(dragSize) / 4;

                var shapes = pptCht.Shapes;

                for (var i = shapes.Count; i > 0; i--)
                {
                    var shape = shapes[i];

                    if (shape.Name.StartsWith("rendavo_wf_level_diff_line2_") || shape.Name.StartsWith("rendavo_wf_level_diff_line3_"))
                    {
                        if (chartType == ChartType.Column)
                        {
                            // The box is built in slide coordinates that already include the chart
                            // offset, which is why IsPositionInRect is called with isOffset true
                            // so the offset is not added a second time.
                            rc = new RectangleF(shape.Left + shapePos.X - stickyArea / 2, shape.Top + shapePos.Y - stickyArea / 2, stickyArea, stickyArea);

                            if (IsPositionInRect(rc, position, true))
                            {
                                name = shape.Name;
                                // Breaking out skips the release at the bottom of the loop for the
                                // matched shape, and the shapes collection is not released on this
                                // path either.
                                break;
                            }
                            else // Also check the outer end of the level section line
                            {
                                // In column charts the level line is horizontal, so its second end
                                // is at the right edge. In bar charts it is vertical, and the
                                // second end is at the bottom edge.
                                rc = new RectangleF(shape.Left + shape.Width + shapePos.X - stickyArea / 2, shape.Top + shapePos.Y - stickyArea / 2, stickyArea, stickyArea);

                                if (IsPositionInRect(rc, position, true))
                                {
                                    name = shape.Name;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            rc = new RectangleF(shape.Left + shapePos.X - stickyArea / 2, shape.Top + shapePos.Y - stickyArea / 2, stickyArea, stickyArea);

                            if (IsPositionInRect(rc, position, true))
                            {
                                name = shape.Name;
                                break;
                            }
                            else // Also check the outer end of the level section line
                            {
                                rc = new RectangleF(shape.Left + shapePos.X - stickyArea / 2, shape.Top + shape.Height + shapePos.Y - stickyArea / 2, stickyArea, stickyArea);

                                if (IsPositionInRect(rc, position, true))
                                {
                                    name = shape.Name;
                                    break;
                                }
                            }
                        }

                        // The rectangle is cleared again so that a miss on the last candidate does
                        // not leak a stale box into the result.
                        rc = RectangleF.Empty;
                    }

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                }

                System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }

            // When nothing matches, or an error occurs, the result has an empty name and
            // RectangleF.Empty.
            return new DragLevelMarker(name, rc);
        }

        /// <summary>
        /// Determines whether the position lies in the leading half of the shape,
        /// extended by a small sticky area, along the vertical or horizontal axis
        /// depending on the chart type.
        /// </summary>
        /// <param name="shp">The shape to evaluate.</param>
        /// <param name="position">The screen position of the reference point (usually the mouse position).</param>
        /// <returns>True if the shape qualifies based on proximity and orientation; otherwise, false.</returns>
        public bool IsLittlePosInDiffArrow(Shape shp, System.Drawing.Point position)
        {
            // Only the leading half of the shape counts: the top half in column charts and the
            // left half in bar charts. The check starts stickyArea pixels before the shape's edge.
            PointF shapePos = GetShapePos();

            int stickyArea = WaterfallHelpers.Zoom(20) / 4;

            var result = false;
            DocumentWindow pptWindow = null;

            try
            {
                pptWindow = telteZo.Helpers.PowerPointHelpers.PptApp.ActiveWindow;

                if (chartType == ChartType.Column)
                {
                    int yTopLeft = pptWindow.PointsToScreenPixelsY(shp.Top + shapePos.Y);
                    int yBotRight = pptWindow.PointsToScreenPixelsY(shp.Top + shp.Height + shapePos.Y);

                    // In this check stickyArea is used directly as a pixel tolerance. For example,
                    // with a top at 100, a bottom at 140 and stickyArea 10, Y values from 90 to
                    // 120 qualify.
                    if (position.Y >= yTopLeft - stickyArea && position.Y <= yTopLeft + (yBotRight - yTopLeft) / 2)
                    {
                        result = true;
                    }
                }
                else
                {
                    int xTopLeft = pptWindow.PointsToScreenPixelsX(shp.Left + shapePos.X);
                    int xBotRight = pptWindow.PointsToScreenPixelsX(shp.Left + shp.Width + shapePos.X);

                    if (position.X >= xTopLeft - stickyArea && position.X <= xTopLeft + (xBotRight - xTopLeft) / 2)
                    {
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (pptWindow != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pptWindow);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the 1-based positions of the visible, non-split columns
        /// whose direction is 1.
        ///</summary>
        public List<int> ListOnFloor()
        {
            // Checking splits with i + 1 means splits stores 1-based column numbers.
            var result = new List<int>();
            for (var i = 0; i < invisible.Length; i++)
            {
                if ((invisible[i] == 0) && !splits.Contains(i + 1) && (direction[i] == 1))
                    result.Add(i + 1);
            }
            return result;
        }

        #region ReturnsBool

        ///<summary>
        /// Checks if the given positions are inside a diff arrow rectangle area
        ///</summary>
        public bool IsPositionInRect(RectangleF rect, System.Drawing.Point position, bool isOffset = false)
        {
            // With isOffset false the chart offset is added here. Callers that pass rectangles
            // already in slide coordinates must set isOffset to true.
            PointF offset = isOffset == false ? GetShapePos() : new PointF();
            DocumentWindow pptWindow = null;

            try
            {
                pptWindow = telteZo.Helpers.PowerPointHelpers.PptApp.ActiveWindow;

                int xTopLeft = pptWindow.PointsToScreenPixelsX(rect.Left + offset.X);
                int xBotRight = pptWindow.PointsToScreenPixelsX(rect.Left + rect.Width + offset.X);

                // The edges are inclusive and have no tolerance, unlike the 2-pixel slack used in
                // the arrow searches.
                if (position.X >= xTopLeft && position.X <= xBotRight)
                {
                    int yTopLeft = pptWindow.PointsToScreenPixelsY(rect.Top + offset.Y);
                    int yBotRight = pptWindow.PointsToScreenPixelsY(rect.Top + rect.Height + offset.Y);

                    if (position.Y >= yTopLeft && position.Y <= yBotRight)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (pptWindow != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pptWindow);
                }
            }

            return false;
        }

        /// <summary>
        /// Measures the straight-line distance in screen pixels from the position to the
        /// rectangle's centre. The same offset rule applies as in IsPositionInRect. It returns 0 on
        /// failure, which is the same value as an exact hit.
        /// </summary>
        public float GetDist(RectangleF rect, System.Drawing.Point position, bool isOffset = false)
        {
            PointF offset = isOffset == false ? GetShapePos() : new PointF();
            DocumentWindow pptWindow = null;

            try
            {
                pptWindow = telteZo.Helpers.PowerPointHelpers.PptApp.ActiveWindow;

                // The centre is taken in points and then converted. For example, a rectangle at
                // left 10 with width 20 gives a centre at 20 points before the offset is added.
                int x = pptWindow.PointsToScreenPixelsX(rect.Left + rect.Width / 2 + offset.X);
                int y = pptWindow.PointsToScreenPixelsY(rect.Top + rect.Height / 2 + offset.Y);

                var dx = (double)position.X - x;
                var dy = (double)position.Y - y;

                return (float)Math.Sqrt(((dx * dx) + (dy * dy)));
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (pptWindow != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pptWindow);
                }
            }

            return 0;
        }

        /// <summary>
        /// Checks if the user has temporarily changed the label text by comparing 
        /// a cell's value with its corresponding diagram label.
        ///</summary>
        public bool ChangeLabelText(XmlElement xPoint)
        {
            var xmlValue = xPoint.GetAttribute("value");
            // The stored label is compared as plain text with the raw value attribute. A label
            // that only adds formatting, such as separators or a unit, still counts as changed.
            return HtmlHelpers.HtmlToPlainText(xPoint.GetAttribute("label")) != xmlValue;
        }

        #endregion ReturnsBool

        /// <summary>
        /// Returns the label text of the point, or the formatted absolute value
        /// if no label has been stored yet.
        ///</summary>
        public string GetLabelText(XmlElement xPoint)
        {
            var value = xPoint.GetAttribute("value");
            if (value == "")
            {
                return "";
            }

            var valueNumeric = Math.Abs(Convert.ToDouble(value));

            var label = xPoint.GetAttribute("label");
            if (string.IsNullOrEmpty(label))
            {
                // Wrapping the value in a block marks the label as generated. FormatText then
                // applies the chart label font to it.
                label = "<block>" + Math.Abs(valueNumeric) + "</block>";
                label = WaterfallHelpers.FormatText(label, Layout.xChartLabelsFont);
            }

            return label;
        }

        /// <summary>
        /// Returns the text to be displayed as the diagram label. 
        /// This method is called when text is entered directly in the cell 
        /// and is not yet present in XML.
        /// The method adds only the information which depends on Layout.xml or current Settings.xml information
        /// </summary>
        public string GetLabelTextPlusFormatted(XmlElement xPoint, string text, double value, double procent, XmlElement xLayoutLabel, XmlElement xLayoutLabelFormat, XmlElement xLabelFormat, int plus = 0, bool absvalue = true)
        {
            // By default the sign is dropped, so negative values show as their absolute amount.
            if (absvalue) value = Math.Abs(value);
            var delta = GetLabelTextPlus(xPoint, value, procent, xLayoutLabel, xLayoutLabelFormat, xLabelFormat, plus);
            // Text holding a block keeps its content outside the block, and only the inside is
            // replaced by the new number text.
            var pos = text.IndexOf("<block>");
            if (pos >= 0)
            {
                return WaterfallHelpers.GetProtectedLabelText(text, delta);  // "<block>" gesperrter Block und nur innen wird geändert.
            }

            // Only the first occurrence of the "textFormat" placeholder is replaced. Text with
            // neither marker is replaced completely.
            pos = text.IndexOf("textFormat");
            if (pos >= 0)
            {
                var startPos = pos;
                var endPos = startPos + "textFormat".Length;
                return text.Substring(0, startPos) + delta + text.Substring(endPos);
            }
            return delta;
        }

        /// <summary>
        /// Builds the formatted absolute and percentage text of a label
        /// according to scale, decimals, decimal separator and number format.
        ///</summary>
        public string GetLabelTextPlus(XmlElement xPoint, double dValue, double procent, XmlElement xLayoutLabel, XmlElement xLayoutLabelsFormat, XmlElement xLabelsFormat, int plus)
        {
            var xMainRoot = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");
            var decimalSeparator = GetDecimalSeparator();
            var scale = FileHelpers.ParseInt(xMainRoot.GetAttribute("magnitude"));
            // The layout format gives the starting decimals. The per-label format overrides it
            // only if it holds a parsable value. When no layout format exists, percentages default
            // to 2 and absolute values to 1.
            int decAbsI = xLayoutLabelsFormat != null ? FileHelpers.ParseInt(xLayoutLabelsFormat.GetAttribute("decimalsAbsolute"), 1) : 1;
            int decPerI = xLayoutLabelsFormat != null ? FileHelpers.ParseInt(xLayoutLabelsFormat.GetAttribute("decimalsPercent"), 1) : 2;

            if (xLabelsFormat != null)
                decAbsI = FileHelpers.ParseInt(xLabelsFormat.GetAttribute("decimalsAbsolute"), decAbsI);

            if (xLabelsFormat != null)
                decPerI = FileHelpers.ParseInt(xLabelsFormat.GetAttribute("decimalsPercent"), decPerI);

            var decAbsS = ((FormatLabel)decAbsI).ToString();
            var decPerS = ((FormatLabel)decPerI).ToString();
            // FormatLabel names are expected to start with a three-character prefix followed by
            // the digit count. The prefix is cut off and "N" put in its place, which gives a
            // standard numeric format such as N2.
            var decPer = "N" + decPerS.Substring(3);
            // The culture is picked only to get the right separators: a comma selects German
            // grouping and decimals, and anything else uses US formatting.
            var proc = procent.ToString(decPer, decimalSeparator == "," ? new System.Globalization.CultureInfo("de") : new System.Globalization.CultureInfo("en-US")) + "%";
            var absValue = GeScaleText(dValue, scale, decAbsS, decimalSeparator);
            var plusToUse = plus != 0 ? plus : 1;
            // An explicit plus value takes priority. Otherwise the layout's number format applies,
            // and 1 is used when it is missing.
            if (xLayoutLabel != null && plus == 0) plusToUse = FileHelpers.ParseInt(xLayoutLabel.GetAttribute("numberFormat"), 1);
            return GetTextPlus(xPoint, proc, absValue, plusToUse);
        }

        /// <summary>
        /// Returns a formatted string composed of information from Layout.xml and Settings.xml
        ///</summary>
        public string GetTextPlus(XmlElement xPoint, string proc, string absValue, int def = 1)
        {
            var numberFormat = def;
            if (xPoint != null)
            {
                // A number format stored on the point overrides the default passed in.
                numberFormat = FileHelpers.ParseInt(xPoint.GetAttribute("numberFormat"), def);
            }
            var strFormat = "";
            // A value that matches no case returns an empty string.
            switch ((PlusLabel)numberFormat)
            {
                case PlusLabel.Abs:
                    strFormat = absValue;
                    break;

                case PlusLabel.Proc:
                    strFormat = proc;
                    break;

                case PlusLabel.AbsProc:
                    strFormat = absValue + " (" + proc + ")";
                    break;

                case PlusLabel.ProcAbs:
                    strFormat = proc + " (" + absValue + ")";
                    break;

                case PlusLabel.AbsProcWrap:
                    strFormat = absValue + "\r\n(" + proc + ")";
                    break;

                case PlusLabel.ProcAbsWrap:
                    // The wrapped forms put a CRLF between the two parts. The percent-first form
                    // also has a leading space before the bracket, so the two wrapped forms do not
                    // align the same way.
                    strFormat = proc + "\r\n (" + absValue + ")";
                    break;
            }

            return strFormat;
        }

        /// <summary>
        /// Gets the decimal separator, first from the chart data, then from the layout and finally from the current culture.
        /// </summary>
        public string GetDecimalSeparator()
        {
            var root = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");
            var decSep = root.HasAttribute("decimalSeparator") ? root.GetAttribute("decimalSeparator") : "";
            // This is a three-level fallback: the chart data first, then the layout, then the
            // current UI culture. An empty attribute is treated as unset at each level.
            if (string.IsNullOrEmpty(decSep))
                decSep = Layout.xLabelsFormat != null ? Layout.xLabelsFormat.GetAttribute("decimalSeparator") : "";
            if (string.IsNullOrEmpty(decSep))
                decSep = UiHelpers.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            return decSep;
        }

        /// <summary>
        /// Gets the decimal places to consider for the absolute values displayed as text in the diagram.
        ///</summary>
        public string GetDecimalAbsolute()
        {
            var root = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");
            var ffZ = Layout.xLabelsFormat != null ? FileHelpers.ParseInt(Layout.xLabelsFormat.GetAttribute("decimalsAbsolute"), 2) : 2;

            var dataelm = (XmlElement)root.SelectSingleNode("data");

            // The data element's attribute wins when it is present. Otherwise the layout value is
            // used, and 2 when no layout format exists.
            return dataelm != null ? dataelm.HasAttribute("decimalsAbsolute")
                                        ? ((FormatLabel)FileHelpers.ParseInt(dataelm.GetAttribute("decimalsAbsolute"), ffZ)).ToString()
                                        : ((FormatLabel)ffZ).ToString()
                                :
                                ((FormatLabel)ffZ).ToString();
        }

        /// <summary>
        /// Gets the decimal places to consider for the percentage values displayed as text in the diagram.
        ///</summary>
        public string GetDecimalsPercent()
        {
            var root = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");
            var ff = Layout.xLabelsFormat != null ? FileHelpers.ParseInt(Layout.xLabelsFormat.GetAttribute("decimalsPercent"), 1) : 1;

            var dataelm = (XmlElement)root.SelectSingleNode("data");

            // Same precedence as for absolute decimals, but the fallback is 1 decimal.
            return dataelm != null ? dataelm.HasAttribute("decimalsPercent") ? ((FormatLabel)FileHelpers.ParseInt(dataelm.GetAttribute("decimalsPercent"), ff)).ToString() : ((FormatLabel)ff).ToString() : ((FormatLabel)ff).ToString();
        }

        /// <summary>
        /// Gets the decimal places to consider for the diff absolute values displayed as text in the diagram.
        ///</summary>
        public string GetDecimalAbsoluteDiffArrow(XmlElement xDiff)
        {
            // Diff arrows ignore the layout and fall back to a fixed 2 decimals.
            var ffZ = 2;

            return xDiff != null ? xDiff.HasAttribute("decimalsAbsolute")
                                        ? ((FormatLabel)FileHelpers.ParseInt(xDiff.GetAttribute("decimalsAbsolute"), ffZ)).ToString()
                                        : ((FormatLabel)ffZ).ToString()
                                :
                                ((FormatLabel)ffZ).ToString();
        }

        /// <summary>
        /// Gets the decimal places to consider for the diff percentage values displayed as text in the diagram.
        ///</summary>
        public string GetDecimalsPercentDiffArrow(XmlElement xDiff)
        {
            var ff = 1;
            return xDiff != null ? xDiff.HasAttribute("decimalsPercent") ? ((FormatLabel)FileHelpers.ParseInt(xDiff.GetAttribute("decimalsPercent"), ff)).ToString() : ((FormatLabel)ff).ToString() : ((FormatLabel)ff).ToString();
        }

        /// <summary>
        /// Returns the currently selected scale value.
        ///</summary>
        public int GeScale()
        {
            return FileHelpers.ParseInt(((XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall")).GetAttribute("magnitude"));
        }

        /// <summary>
        /// Formats a value based on its scale, the desired number of decimals and the decimal separator and returns it as a string.
        ///</summary>
        public static string GeScaleText(double dText, int iScale, string decAbs, string decSep)
        {
            var decAbsAdvanced1 = "N" + decAbs.Substring(3);
            // Scales up to 12 divide by 10^scale. For example, 1,500,000 at scale 6 gives 1.5.
            // Scales of 13 and above multiply by 10^(scale-13), so 0.25 at scale 15 gives 25.
            dText = iScale <= 12 ? dText / Math.Pow(10, iScale) : dText * Math.Pow(10, iScale - 13);
            return dText.ToString(decAbsAdvanced1, decSep == "," ? new System.Globalization.CultureInfo("de") : new System.Globalization.CultureInfo("en-US"));
        }

        ///<summary>
        /// Gets shape based on its name.
        ///</summary>
        public Shape GetShape(string name, bool start = false)
        {
            // With start set, the first name that begins with the prefix wins, searching from the
            // last shape backwards. The returned shape is not released here, so the caller has to
            // release it.
            Shape result = null;
            try
            {
                Microsoft.Office.Interop.PowerPoint.Shapes shapes = pptCht.Shapes;
                for (var i = shapes.Count; i > 0; i--)
                {
                    var shape = shapes[i];

                    if (shape != null)
                    {
                        if (shape.Name == name || (start && shape.Name.StartsWith(name)))
                        {
                            result = shape;
                            break;
                        }
                    }

                    if (shape != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                    }
                }

                System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
            }
            catch
            { }

            return result;
        }

        /// <summary>
        /// Swaps the two parts of a total diff arrow extension.
        ///</summary>
        public string ReverseTotalDifArrowExt(string ext)
        {
            // The extension must contain at least two '_'-separated parts. For example, "3_5"
            // becomes "5_3", and any further parts are dropped.
            var separators = ext.Split('_');
            return separators[1] + "_" + separators[0];
        }

        /// <summary>
        /// Swaps the two parts of a CAGR diff arrow extension.
        ///</summary>
        public string ReverseCagrDifArrowExt(string ext)
        {
            var separators = ext.Split('_');
            return separators[1] + "_" + separators[0];
        }

        ///<summary>
        ///Returns the data point element corresponding to the provided label shape.
        ///</summary>
        public XmlElement GetXmlElement(Shape shp)
        {
            var ext = "";
            if (shp.Name.StartsWith("rendavo_wf_lbl_"))
                ext = shp.Name.Substring("rendavo_wf_lbl_".Length);

            // Only label shapes with the plain label prefix map to data. Every other shape returns
            // null.
            if (string.IsNullOrEmpty(ext)) return null;
            var p = GetChartPoint(ext);
            // GetChartPoint returns 0,0 when no point matches. That leads to index -1 below, which
            // throws instead of returning null.
            var newName = GetSerieWf(p.X, p.Y);
            var root = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");
            // Series and point indexes are 1-based, so both are shifted by one for the 0-based
            // XmlNodeList.
            if (root.SelectNodes("data/series")[newName - 1] is XmlElement xSerie)
                return xSerie.SelectNodes("point")[p.Y - 1] as XmlElement;
            return null;
        }

        /// <summary>
        /// Returns the labels of the total diff arrows whose label shape exists.
        ///</summary>
        public List<string> GetTotalDiffLabels(List<string> diffLabels)
        {
            var labels = new List<string>();
            foreach (var label in diffLabels)
            {
                var shp = GetShape("rendavo_wf_total_diff_lbl_" + label);
                if (shp != null)
                {
                    labels.Add(label);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shp);
                }
            }

            return labels;
        }

        /// <summary>
        /// Gets the labels of the level diff arrows whose label shape exists.
        ///</summary>
        public List<string> GetLevelDiffLabels(List<string> diffLabels)
        {
            var labels = new List<string>();
            foreach (var label in diffLabels)
            {
                var shp = GetShape("rendavo_wf_level_diff_lbl_" + label);
                if (shp != null)
                {
                    labels.Add(label);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shp);
                }
            }

            return labels;
        }

        ///<summary>
        /// Returns the point that corresponds to the diagram shape name among all diagram points.
        /// Series and point indexes start at 1; an empty point is returned if nothing matches.
        ///</summary>
        public Point GetChartPoint(string name)
        {
            // An empty point is the "not found" signal. This only works because real indexes start
            // at 1.
            var pointCandidate = new Point(0, 0);
            var series = pptCht.SeriesCollection();
            for (var i = 1; i <= series.Count; i++)
            {
                var serie = series.Item(i);
                var points = serie.Points();
                for (var j = 1; j <= points.Count; j++)
                {
                    var point = points.Item(j);
                    if (point.Name == name)
                    {
                        pointCandidate = new Point(i, j);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(point);

                    // Both loops stop at the first match. The COM objects of the current level are
                    // still released before the outer break.
                    if (!pointCandidate.IsEmpty)
                        break;
                }

                System.Runtime.InteropServices.Marshal.ReleaseComObject(points);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(serie);

                if (!pointCandidate.IsEmpty)
                    break;
            }

            System.Runtime.InteropServices.Marshal.ReleaseComObject(series);

            return pointCandidate;
        }

        ///<summary>
        /// Builds the series matrix for the total columns, lowering the values of
        /// split columns after the first split point and of invisible columns.
        ///</summary>
        public int[,] AdaptSeriesToSplits()
        {
            // Columns are 1-based, and column c is stored at index c-1. The rows are filled in
            // from the column's link list.
            var series = new int[numRows + 1, numCols];
            for (var column = 1; column <= numCols; column++)
            {
                // Columns beyond the number of link entries end the scan, so the remaining columns
                // stay at 0.
                if (column > links.Count) break;
                // Only columns whose total entry is -1 are filled in.
                if (total[column - 1] != -1) continue;

                var count = 0;
                var isset = false;
                var links_ = links[column];
                foreach (var _ in links_)
                {
                    // The flag is set after the value is written, so the first link with value 1
                    // in a split column still keeps its original value. Only the entries after it
                    // are lowered by one.
                    series[count, column - 1] = !isset ? links_[count] : links_[count] - 1;
                    if (splits.Contains(column) && _ == 1)
                    {
                        isset = true;
                    }

                    // An invisible flag below zero lowers every entry of the column by one and
                    // overrides the split handling for that column.
                    if (invisible[column - 1] < 0)
                    {

                        series[count, column - 1] = links_[count] - 1;
                    }

                    count++;
                }
            }

            return series;
        }

        /// <summary>
        /// Resets the layout to the specified layout ID or to the first
        /// layout found in the presentation style if no layout ID is provided.
        ///</summary>
        public void ResetLayout(string layoutId = null)
        {
            XmlElement layoutToReset = null;

            // An unknown ID falls back to the first layout of the style. If the style has no
            // layouts, nothing is changed.
            if (layoutId != null)
            {
                layoutToReset = (XmlElement)XmlDocumentInPresentationStyle.SelectSingleNode(string.Format("/rendavo/layouts/layout[@id='{0}']", layoutId));
            }

            if (layoutToReset == null)
            {
                layoutToReset = (XmlElement)XmlDocumentInPresentationStyle.SelectSingleNode("/rendavo/layouts/layout");
            }

            if (layoutToReset == null) return;

            var xTargetLayouts = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/layouts");
            if (xTargetLayouts == null) return;

            // All existing layouts are removed first, so exactly one layout, the imported copy, is
            // left afterwards.
            foreach (XmlElement layout in xTargetLayouts.SelectNodes("./layout"))
            {
                layout.ParentNode.RemoveChild(layout);
            }

            // The node is imported because it comes from the style document, and XmlDocument only
            // accepts nodes owned by itself.
            var reset = (XmlElement)XmlDocument.ImportNode(layoutToReset, true);

            xTargetLayouts.AppendChild(reset);

            Layout = new WaterfallLayout(reset);

            var root = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");


            var currentColorschemeId = root.GetAttribute("colorschemeId");

            var newColorschemeId = "";
            // The first scheme of the new layout is the default. It is replaced below if the
            // chart's current scheme ID still exists there, so the user's choice survives a reset
            // when possible.
            foreach (XmlElement colorscheme in Layout.xColorschemes.SelectNodes("colorscheme"))
            {
                newColorschemeId = colorscheme.GetAttribute("id");
                break;
            }

            // check, if the old colorscheme ID can be found here
            foreach (XmlElement scheme in Layout.xColorschemes.SelectNodes("colorscheme"))
            {
                if (scheme.GetAttribute("id") == currentColorschemeId)
                {
                    newColorschemeId = currentColorschemeId;
                    break;
                }
            }

            Layout.SetColorScheme(newColorschemeId);

            // The ID argument is written as given, even when the fallback layout was used. A null
            // ID is passed directly to SetAttribute.
            root.SetAttribute("layoutId", layoutId);
            root.SetAttribute("colorschemeId", newColorschemeId);

            // The colour cache is rebuilt after the layout is swapped, because it reads from
            // Layout.xColorschemes.
            LoadColorSchemesFromXml();

            Save();
        }

        /// <summary>
        /// Restores the current layout XML to its reset state.
        /// Reloads the style settings, compares the current layout with the new one, and resets it if necessary.
        ///</summary>
        public void ResetXml()
        {
            if (!string.IsNullOrEmpty(Layout.Id))
            {
                // The style and its Waterfall.xml are reloaded every time, so changes made to the
                // style on disk are picked up.
                PresentationStyle = telteZo.Styles.StyleManager.GetOrSelectStyle();

                XmlDocumentInPresentationStyle = FileHelpers.LoadXmlDocumentInStyle(PresentationStyle, "Waterfall.xml");

                var layoutReset = (XmlElement)XmlDocumentInPresentationStyle.SelectSingleNode(string.Format("/rendavo/layouts/layout[@id='{0}']", Layout.Id));

                if (layoutReset == null)
                {
                    layoutReset = (XmlElement)XmlDocumentInPresentationStyle.SelectSingleNode("/rendavo/layouts/layout");
                }

                if (layoutReset == null) return;

                var xTargetLayout = (XmlElement)XmlDocument.SelectSingleNode(string.Format("/rendavo/layouts/layout[@id='{0}']", Layout.Id));

                // The reset only runs when the inner XML differs, which avoids an unneeded redraw
                // and save. This assumes the chart document has a layout with the current ID.
                if (xTargetLayout.InnerXml != layoutReset.InnerXml)
                {
                    ResetLayout(Layout.Id);

                    UpdateWaterfall(false, true, false);

                    // ResetLayout already saves. This second save also stores the state after
                    // UpdateWaterfall.
                    Save();
                }
            }
        }

        /// <summary>
        /// Loads color schemes from the XML document and stores them in the seriesColors dictionary.
        ///</summary>
        public void LoadColorSchemesFromXml()
        {
            if (XmlDocument == null) return;
            seriesColors = new Dictionary<string, List<Color>>();
            foreach (XmlElement xColorscheme in Layout.xColorschemes.SelectNodes("colorscheme"))
            {
                var name = xColorscheme.GetAttribute("name");

                var id = xColorscheme.GetAttribute("id");

                var xColors = new List<Color>();

                foreach (XmlElement xColor in xColorscheme.SelectNodes("./color"))
                {
                    xColors.Add(WaterfallHelpers.ToColor(xColor.GetAttribute("value")));
                }

                // Dictionary.Add throws on a duplicate scheme ID, so IDs must be unique within the
                // layout.
                seriesColors.Add(id, xColors);
            }
        }
    }
}
