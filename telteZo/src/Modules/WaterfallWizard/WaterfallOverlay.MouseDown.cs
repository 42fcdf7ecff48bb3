/*
 * Handles a mouse press on the overlay form that lies over a waterfall chart in PowerPoint. It
 * finds which chart element is under the screen cursor and records the hit in the form's selection
 * and hit-test fields. It also builds the drop-target rectangles needed to drag arrows and labels.
 * On a right click it decides which context menu to open and which of its items are visible.
 * Fields such as selectedPoints, oldSerie/oldPoint, oldTotal and the selected*Labels lists carry
 * selection state from one press to the next. Every PowerPoint COM object read along the way is
 * released with Marshal.ReleaseComObject, and several branches return early once they have claimed
 * the click.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using telteZo.Helpers;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using Point = System.Drawing.Point;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;

namespace telteZo.Modules.WaterfallWizard
{
    public partial class WaterfallOverlay : Form
    {
        /// <summary>
        /// Runs one long chain of hit tests in a fixed order. Chart shapes above the chart and the
        /// edit-data button are checked first, then arrows, labels, axes, legend, total columns and
        /// data points. Later steps read the flags written by earlier ones (posIn*, selected*Name,
        /// selectedLabel), so reordering the blocks changes which element wins a click.
        /// Cursor.Position is in screen coordinates throughout, and chart rectangles are moved by
        /// the shape position before they are compared with it.
        /// </summary>
        private void WaterfallOverlay_MouseDown(object sender, MouseEventArgs e)
        {
            // With no chart shape bound there is nothing to hit-test, so the press is ignored.
            if (Waterfall.Shape == null)
                return;
            // Reading Type makes a real call on the COM shape. If that call throws, the shape is
            // treated as unusable: the overlay hides itself and the press ends.
            try {
                // ReSharper disable once UnusedVariable
                int type = (int)Waterfall.Shape.Type;
            }
            catch {
                Visible = false;
                return;
            }

            // While the format bar is showing, a press only closes the open context menu and does
            // nothing else.
            if (FormatBarVisible()) {
                CloseContextMenu();
                return;
            }

            // Two flags pair up PowerPoint mouse clicks. Starting with the local flag false and
            // WaterfallWizard.ppMouseClick true, the local flag becomes true. On the next press
            // with both true, both are cleared. The wizard flag is read again at the end to keep
            // the general context menu closed.
            if (!ppMouseClick && WaterfallWizard.ppMouseClick)
                ppMouseClick = true;
            else if (ppMouseClick && WaterfallWizard.ppMouseClick) {
                ppMouseClick = false;
                WaterfallWizard.ppMouseClick = false;
            }

            // Both positions snapshot the screen cursor at the press, and offset is cleared so
            // that any later movement is measured from this point.
            selectedPos = new Point(Cursor.Position.X, Cursor.Position.Y);
            var numcols = Waterfall.numCols;
            startPosition = Cursor.Position;
            offset = Point.Empty;

            //Rectangle to calculate drag
            Size dragSize = SystemInformation.DragSize;

            // Only the left button counts as a press that can start a drag. A right press leaves
            // mouseDown false.
            mouseDown = e.Button == MouseButtons.Left;

            if (!overlay.Visible)
                overlay.Visible = true;

            if (mouseDown) {
                CloseContextMenu();
                // Centres a box of the system drag size on the press point in client coordinates.
                // For example, a 4x4 drag size pressed at (100,50) gives the rectangle
                // (98,48,4,4). The context menu is closed first so that a left press never leaves
                // it open.
                dragBoxFromMouseDown = new Rectangle(new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
            }

            // The three COM references are declared outside the try so the finally block can
            // release whichever ones were obtained, even on the early return below.
            DocumentWindow pptWindow = null;
            Shape mouseShape = null;
            Shape ownShape = null;
            try {
                pptWindow = PowerPointHelpers.PptApp.ActiveWindow;
                // RangeFromPoint gives the slide shape under the screen cursor, or null when there
                // is none.
                mouseShape = pptWindow.RangeFromPoint(Cursor.Position.X, Cursor.Position.Y);
                if (mouseShape != null) {
                    // A shape that Waterfall.GetShape cannot match by name is not part of the
                    // chart. If it also lies above the chart in z-order, the overlay hides and
                    // that shape is selected, so the press passes to the foreign shape and the
                    // chart logic is skipped.
                    ownShape = Waterfall.GetShape(mouseShape.Name);
                    if (ownShape == null) {
                        if (mouseShape.ZOrderPosition > Waterfall.Shape.ZOrderPosition) {
                            overlay.Visible = false;
                            mouseShape.Select();
                            return;
                        }
                    }
                }
            }
            catch {
                /*SKIP*/
            }
            finally {
                // The finally block runs on the early return too, so each reference obtained above
                // is released on every path. Any COM error in the lookup is swallowed and the
                // chart hit tests continue.
                if (ownShape != null)
                    Marshal.ReleaseComObject(ownShape);
                if (mouseShape != null)
                    Marshal.ReleaseComObject(mouseShape);
                if (pptWindow != null)
                    Marshal.ReleaseComObject(pptWindow);
            }

            // A press on the edit-data button clears highlights and opens the data editor.
            // editDataButtonIsOver stays true only while EditData runs. The press ends there.
            if (MouseIsOverEditDataButton()) {
                NoHighlights();
                editDataButtonIsOver = true;
                Waterfall.EditData();
                editDataButtonIsOver = false;
                return;
            }

            UnselectControls();
            // pos is the chart shape's position. Chart-relative rectangles from the axes are
            // offset by it before being stored, so they can be compared with screen points.
            var pos = Waterfall.GetShapePos();
            var isChartPointTotal = false;
            // chartPoint is the point hit in chart terms, and wfPoint converts it to the
            // waterfall's own series/point pair. currentSerie and currentPoint come from wfPoint
            // and drive the selection logic below, while chartPoint.Y is used as the column
            // number.
            chartPoint = Waterfall.GetChartPointInPosition(Cursor.Position, pos);
            Point wfPoint = Waterfall.GetWfPoint(chartPoint);
            currentSerie = wfPoint.X;
            var currentPoint = wfPoint.Y;
            // A hit on chart series 1 counts as a total column only when its point is one of the
            // total points. That flag later takes over both the selection and the menus.
            if (chartPoint.X == 1)
                if (Waterfall.GetTotalPoints().Contains(currentPoint))
                    isChartPointTotal = true;
            // When the column has a split series, clicks on series 1 or on the split series are
            // folded together as Point(1, Y). For example, with splitPoint2 = 3, chartPoint (3,5)
            // gives multPoint (1,5), while (2,5) stays (2,5). A column number of 0 skips the
            // lookup.
            var splitPoint2 = chartPoint.Y > 0 ? Waterfall.GetSplitPoint2(chartPoint.Y) : 0;
            var multPoint = splitPoint2 != 0 && (chartPoint.X == 1 || chartPoint.X == splitPoint2) ? new Point(1, chartPoint.Y) : new Point(chartPoint.X, chartPoint.Y);

            // The arrow names from the previous press are kept so that an arrow stays selected
            // while its drag handles are used, and so that a tie between a total and a CAGR arrow
            // can be settled below.
            var auxSelectedTotalDiffArrow = selectedTotalDiffArrowName;
            var auxSelectedCagrDiffArrow = selectedCagrDiffArrowName;
            selectedTotalDiffArrowName = Waterfall.GetDiffArrowNameInPosition("rendavo_wf_total_diff_", selectedTotalDiffArrowName, Cursor.Position);
            selectedCagrDiffArrowName = Waterfall.GetCagrDiffArrowNameInPosition(Cursor.Position);
            // If the fresh hit test lost the CAGR arrow that was selected before, the cursor may
            // still be on one of its drag handles. Any handle rectangle that contains the cursor
            // restores the old name.
            if (selectedCagrDiffArrowName.Length == 0 && auxSelectedCagrDiffArrow.Length > 0) {
                var rectsReverse = GetTotalDragRects(auxSelectedCagrDiffArrow);
                foreach (var key in rectsReverse.Keys.ToList()) {
                    if (Waterfall.IsPositionInRect(rectsReverse[key], Cursor.Position, true)) {
                        selectedCagrDiffArrowName = auxSelectedCagrDiffArrow;
                        break;
                    }
                }
            }
            
            selectedLineValueArrowName = Waterfall.GetDiffArrowNameInPosition("rendavo_wf_range_value_", selectedLineValueArrowName, Cursor.Position);
            selectedTotalDiffArrowLabel = Waterfall.GetDiffArrowLabelInPosition("rendavo_wf_total_diff_", Cursor.Position);
            // Total-difference and CAGR labels exclude each other. A hit on one kind's label
            // clears the other kind's arrow name, so only one arrow family stays active.
            if (selectedTotalDiffArrowLabel != null)
                selectedCagrDiffArrowName = "";
            selectedCagrDiffArrowLabel = Waterfall.GetDiffArrowLabelInPosition("rendavo_wf_cagr_diff_", Cursor.Position);
            if (selectedCagrDiffArrowLabel != null)
                selectedTotalDiffArrowName = "";
            selectedLineValueArrowLabel = Waterfall.GetDiffArrowLabelInPosition("rendavo_wf_range_value_", Cursor.Position);

            // When the cursor hits both a CAGR and a total arrow, the kind that was selected
            // before wins. If neither was selected before, both names remain.
            if (selectedCagrDiffArrowName.Length > 0 && selectedTotalDiffArrowName.Length > 0) {
                if (auxSelectedCagrDiffArrow.Length > 0)
                    selectedTotalDiffArrowName = "";
                else if (auxSelectedTotalDiffArrow.Length > 0)
                    selectedCagrDiffArrowName = "";
            }

            // These flags are derived from name lengths, so every selected*Name field must hold a
            // string (possibly empty), never null.
            posInTotalDiffArrow = selectedTotalDiffArrowName.Length > 0;
            posInCagrDiffArrow = selectedCagrDiffArrowName.Length > 0;
            posInLineValueArrow = selectedLineValueArrowName.Length > 0;

            // For a line-value arrow, the drag rectangle is the bounds of its first line shape, in
            // that shape's own coordinates. It is RectangleF.Empty when that shape does not exist.
            if (selectedLineValueArrowName.Length > 0) {
                var firstLineShape = Waterfall.GetShape("rendavo_wf_range_value_line1", true);
                selectedLineValueArrowDragRect = firstLineShape == null ? RectangleF.Empty : new RectangleF(firstLineShape.Left, firstLineShape.Top, firstLineShape.Width, firstLineShape.Height);
                if (firstLineShape != null)
                    Marshal.ReleaseComObject(firstLineShape);
            }
            // A level-difference drag marker found inside a chart point overrides the name from
            // the plain arrow hit test. A marker with zero width means none was found. The column
            // check skips the marker lookup when no chart point was resolved.
            selectedLevelDiffArrowName = Waterfall.GetDiffArrowNameInPosition("rendavo_wf_level_diff_", selectedLevelDiffArrowName, Cursor.Position);
            if (chartPoint.X != 0 && chartPoint.Y != 0) {
                DragLevelMarker marker = Waterfall.GetLevelDiffArrowDragMarkerInPosition(Cursor.Position);
                if (marker.Rect.Width > 0) {
                    selectedLevelDiffArrowDragRect = new RectangleF(marker.Rect.Left, marker.Rect.Top, marker.Rect.Width, marker.Rect.Height);
                    selectedLevelDiffArrowName = marker.Name;
                }
            }
            posInLevelDiffArrow = selectedLevelDiffArrowName.Length > 0;

            selectedLevelDiffArrowLabel = Waterfall.GetDiffArrowLabelInPosition("rendavo_wf_level_diff_", Cursor.Position);
            selectedLevelDiffArrowArrow = Waterfall.GetLevelDiffArrowArrowInPosition(Cursor.Position);

            // selectedLabel is only searched again when no arrow line is under the cursor.
            // Otherwise it is not reassigned here.
            if (!posInLevelDiffArrow && !posInTotalDiffArrow && !posInCagrDiffArrow)
                selectedLabel = Waterfall.GetLabelInPosition(Cursor.Position);
            // Labels are classified by name prefix. posInLabel covers every label that is neither
            // a total nor a header label, so axis-value labels also set it; they are kept out of
            // the general menu separately at the end.
            var posInTotalLabel = selectedLabel != null && selectedLabel.Name.StartsWith("rendavo_wf_lbl_total_");
            var posInHeaderLabel = selectedLabel != null && selectedLabel.Name.StartsWith("rendavo_wf_lbl_header_");
            bool posInAxisLabel = selectedLabel != null && selectedLabel.Name.StartsWith("rendavo_wf_lbl_axisvalue_");
            var posInLabel = selectedLabel != null && !posInTotalLabel && !posInHeaderLabel;
            // A chart label under the cursor takes precedence, so the arrow-label flags are only
            // set when no chart label was found.
            posInTotalDiffArrowLabel = selectedTotalDiffArrowLabel != null && selectedLabel == null;
            posInCagrDiffArrowLabel = selectedCagrDiffArrowLabel != null && selectedLabel == null;
            posInLevelDiffArrowLabel = selectedLevelDiffArrowLabel != null && selectedLabel == null;
            posInLevelDiffArrowArrow = selectedLevelDiffArrowArrow != null;
            posInLineValueArrowLabel = selectedLineValueArrowLabel != null && selectedLabel == null;

            // The multi-select lists of arrow labels are emptied when no arrow label was hit, or
            // on a plain left press without Ctrl. A Ctrl+left press on an arrow label, or a right
            // press on one, keeps the lists so the selection can grow or be used by a menu.
            if ((selectedLevelDiffArrowLabel == null && !posInTotalDiffArrowLabel && !posInCagrDiffArrowLabel && !posInLineValueArrowLabel) || (!IsCtrlDown && e.Button == MouseButtons.Left)) {
                selectedDiffLabels = new List<string>();
                selectedCagrDiffLabels = new List<string>();
                selectedLineValueLabels = new List<string>();
            }

            // This uses flags left from the previous press. If the value axis or the drag unit was
            // active, the cursor is tested against the value axis drag unit. A hit there clears
            // posInAxis, and the axis hit test below is skipped.
            if ((posInAxis && !posInCategoryAxis) || posInDragUnit) {
                var r = ValuesAxisDragUnitRect();
                posInDragUnit = Waterfall.IsPositionInRect(r, Cursor.Position, true);
                if (posInDragUnit)
                    posInAxis = false;
            }

            // Hit-tests the axis titles and the axis strips. Every COM object is released in the
            // finally block, and any COM error leaves the flags as far as they were set.
            if (!posInDragUnit) {
                ChartArea chartArea = null;
                Axes axes = null;
                Axis axisH = null;
                Axis axisV = null;
                try {
                    axes = Waterfall.pptCht.Axes(Type.Missing, XlAxisGroup.xlPrimary);
                    axisH = axes.Item(XlAxisType.xlCategory, XlAxisGroup.xlPrimary);
                    axisV = axes.Item(XlAxisType.xlValue, XlAxisGroup.xlPrimary);
                    // Both title flags and axisTitleRect are reset first, so a miss on both titles
                    // leaves axisTitleRect with zero width, which the left-press branch below
                    // checks.
                    posInCategoryAxisTitle = false;
                    posInValueAxisTitle = false;
                    var rect = new RectangleF();
                    axisTitleRect = new RectangleF();
                    if (axisH.HasTitle) {
                        var title = axisH.AxisTitle;
                        // The title rectangle is shifted 4 points before the cursor test. On a hit
                        // it is stored in screen terms by adding the shape position.
                        rect = new RectangleF((float)title.Left + 4, (float)title.Top + 4, (float)title.Width, (float)title.Height);
                        posInCategoryAxisTitle = Waterfall.IsPositionInRect(rect, Cursor.Position);
                        if (posInCategoryAxisTitle)
                            axisTitleRect = new RectangleF(rect.Left + pos.X, rect.Top + pos.Y, rect.Width, rect.Height);
                        Marshal.ReleaseComObject(title);
                    }

                    // The value-axis title is tested only when the category title was not hit, so
                    // at most one title flag ends up true.
                    if (!posInCategoryAxisTitle && axisV.HasTitle) {
                        var title = axisV.AxisTitle;
                        rect = new RectangleF((float)title.Left + 4, (float)title.Top + 4, (float)title.Width, (float)title.Height);
                        posInValueAxisTitle = Waterfall.IsPositionInRect(rect, Cursor.Position);
                        if (posInValueAxisTitle)
                            axisTitleRect = new RectangleF(rect.Left + pos.X, rect.Top + pos.Y, rect.Width, rect.Height);
                        Marshal.ReleaseComObject(title);
                    }

                    // A left press on a title reads that title's stored position from the XML axes
                    // nodes: type 1 for the category axis, with 2 as the fallback, and type 2 for
                    // the value axis, with 1 as the fallback. The possible title drop rectangles
                    // are then computed from that position.
                    if (e.Button == MouseButtons.Left && axisTitleRect.Width > 0) {
                        var xmlAxes = (XmlElement)Waterfall.XmlDocument.SelectSingleNode("/rendavo/waterfall/axes");
                        axisTitlePosition = AxisTitlePosition.No;
                        var nodes = xmlAxes.SelectNodes("axis");
                        foreach (XmlElement node in nodes) {
                            var type = FileHelpers.ParseInt(node.GetAttribute("type"));
                            if (type == 1 && posInCategoryAxisTitle)
                                axisTitlePosition = (AxisTitlePosition)FileHelpers.ParseInt(node.GetAttribute("titlePosition"), 2);
                            if (type == 2 && posInValueAxisTitle)
                                axisTitlePosition = (AxisTitlePosition)FileHelpers.ParseInt(node.GetAttribute("titlePosition"), 1);
                        }
                        CalculateAxisTitledPossibleRects();
                    }

                    // Builds a thin strip along each axis for hit testing. In a column chart the
                    // category strip runs horizontally across the axis width, starting dist before
                    // axisTop and dist2 thick. In a bar chart the same strip runs vertically.
                    posInCategoryAxis = false;
                    var axisTop = Waterfall.GetAxisTop();
                    chartArea = Waterfall.pptCht.ChartArea;
                    var dist = WaterfallHelpers.Zoom(2);
                    var dist2 = WaterfallHelpers.Zoom(4);
                    rect = Waterfall.chartType == ChartType.Column ? new RectangleF((float)(axisH.Left + chartArea.Left), axisTop - dist, (float)axisH.Width, dist2) : new RectangleF(axisTop - dist, (float)(axisH.Top + chartArea.Top), dist2, (float)axisH.Height);
                    posInAxis = Waterfall.IsPositionInRect(rect, Cursor.Position, false);
                    posInCategoryAxis = posInAxis;
                    // The value-axis strip is tested only when the category strip missed. In a
                    // column chart it sits dist past the value axis's right edge; in a bar chart
                    // it sits dist below the axis top. posInCategoryAxis keeps the category result
                    // alone.
                    if (!posInAxis) {
                        rect = Waterfall.chartType == ChartType.Column ? new RectangleF((float)(axisV.Left + axisV.Width + dist), (float)(axisV.Top + chartArea.Top), dist2, (float)axisV.Height) : new RectangleF((float)(axisV.Left + chartArea.Left), (float)(axisV.Top + dist), (float)axisV.Width, dist2);
                        posInAxis = Waterfall.IsPositionInRect(rect, Cursor.Position, false);
                    }

                    // rect holds whichever strip was tested last, so axisRect is the hit strip
                    // moved into screen terms by the shape position.
                    if (posInAxis)
                        axisRect = new RectangleF(rect.Left + pos.X, rect.Top + pos.Y, rect.Width, rect.Height);

                    overlay.Refresh();
                    Marshal.ReleaseComObject(chartArea);
                }
                catch {
                    /*SKIP*/
                }
                finally {
                    if (axisV != null)
                        Marshal.ReleaseComObject(axisV);
                    if (axisH != null)
                        Marshal.ReleaseComObject(axisH);
                    if (axes != null)
                        Marshal.ReleaseComObject(axes);
                    if (chartArea != null)
                        Marshal.ReleaseComObject(chartArea);
                }
            }

            // The shape position is read again for the drop-target rectangles below.
            var pos2 = Waterfall.GetShapePos();

            // For a selected total-difference arrow, the drag handle under the cursor becomes the
            // active drag rectangle. The name prefix tells which end is held: line1 gives 1 and
            // line3 gives 3. Any other prefix leaves posInTotalDiffArrowLine unchanged.
            if (selectedTotalDiffArrowName.Length > 0) {
                var rects = GetTotalDragRects(selectedTotalDiffArrowName);
                foreach (var key in rects.Keys) {
                    if (Waterfall.IsPositionInRect(rects[key], Cursor.Position, true)) {
                        selectedTotalDiffArrowDragRect = rects[key];
                        break;
                    }
                }
                if (selectedTotalDiffArrowName.StartsWith("rendavo_wf_total_diff_line1_"))
                    posInTotalDiffArrowLine = 1;
                else if (selectedTotalDiffArrowName.StartsWith("rendavo_wf_total_diff_line3_"))
                    posInTotalDiffArrowLine = 3;
                // The name's extension holds the source and destination column numbers joined by
                // '_'. For example, "2_5" gives src 2 and dst 5. int.Parse throws on a non-numeric
                // part, and nothing here catches it.
                var aux = Waterfall.GetExt(selectedTotalDiffArrowName).Split('_');
                var src = int.Parse(aux[0]);
                var dst = int.Parse(aux[1]);
                listOnFlor = new List<int>();
                var direction = Waterfall.GetDirection(dst);
                listOnFlor = Waterfall.ListOnFloor();
                // The column under the end being dragged (src for line1, dst for line3) is dropped
                // from the candidate columns on the floor, so it is not offered as a target.
                if (posInTotalDiffArrowLine == 1) listOnFlor.Remove(src);
                if (posInTotalDiffArrowLine == 3) listOnFlor.Remove(dst);
                // Integer arithmetic is used: if Zoom(20) returns 20, the target square is 5 wide
                // and inDragDestSize / 2 is 2.
                int inDragDestSize = WaterfallHelpers.Zoom(20) / 4;
                // Each candidate column gets a small target square centred on the column's edge
                // that the arrow attaches to. The source column's direction picks the edge:
                // direction 1 means the top of a column or the right end of a bar, otherwise the
                // bottom or left end. The code expects the dictionary not to hold these column
                // numbers yet, since Add throws on a duplicate key.
                foreach (var number in listOnFlor) {
                    var rectAux2 = Waterfall.GetColumnRect(number);
                    var rectAux = new RectangleF(rectAux2.Left + pos2.X, rectAux2.Top + pos2.Y, rectAux2.Width, rectAux2.Height);
                    if (Waterfall.chartType == ChartType.Column) {
                        if (Waterfall.direction[src - 1] == 1) totalDiffArrowDragDestRect.Add(number, new RectangleF(rectAux.Left + rectAux.Width / 2 - inDragDestSize / 2, rectAux.Top - inDragDestSize / 2, inDragDestSize, inDragDestSize));
                        else totalDiffArrowDragDestRect.Add(number, new RectangleF(rectAux.Left + rectAux.Width / 2 - inDragDestSize / 2, rectAux.Top + rectAux.Height - inDragDestSize / 2, inDragDestSize, inDragDestSize));
                    }
                    else if (Waterfall.chartType == ChartType.Bar) {
                        if (Waterfall.direction[src - 1] == 1) totalDiffArrowDragDestRect.Add(number, new RectangleF(rectAux.Left + rectAux.Width - inDragDestSize / 2, rectAux.Top + rectAux.Height / 2 - inDragDestSize / 2, inDragDestSize, inDragDestSize));
                        else totalDiffArrowDragDestRect.Add(number, new RectangleF(rectAux.Left - inDragDestSize / 2, rectAux.Top + rectAux.Height / 2 - inDragDestSize / 2, inDragDestSize, inDragDestSize));
                    }
                }
            }

            // A total-difference label is added to the selection when Ctrl is held or nothing is
            // selected yet. Adding one empties the CAGR and line-value selections, so only one
            // label family is selected at a time.
            if (posInTotalDiffArrowLabel) {
                if (IsCtrlDown || selectedDiffLabels.Count == 0) {
                    var auxExt = Waterfall.GetExt(selectedTotalDiffArrowLabel.Name);
                    if (!selectedDiffLabels.Contains(auxExt)) {
                        selectedDiffLabels.Add(auxExt);
                        if (selectedCagrDiffLabels.Count > 0)
                            selectedCagrDiffLabels = new List<string>();
                        if (selectedLineValueLabels.Count > 0)
                            selectedLineValueLabels = new List<string>();
                    }
                }
            }

            // The first two keys of the CAGR drag rectangles are taken as the source and
            // destination columns, so at least two keys must exist. The loop counter sets the held
            // end: the first rectangle gives 1 and any later one gives 3. If no rectangle contains
            // the cursor, posInCagrDiffArrowLine is unchanged.
            if (selectedCagrDiffArrowName.Length > 0) {
                var rects = GetTotalDragRects(selectedCagrDiffArrowName);
                var auxKeys = rects.Keys.ToList();
                var aux = auxKeys[0];
                var dst = auxKeys[1];
                var i = 0;
                foreach (var key in auxKeys) {
                    if (Waterfall.IsPositionInRect(rects[key], Cursor.Position, true)) {
                        selectedCagrDiffArrowDragRect = rects[key];
                        posInCagrDiffArrowLine = i == 0 ? 1 : 3;
                        break;
                    }
                    i++;
                }
                listOnFlor = new List<int>();
                var direction = Waterfall.GetDirection(dst);
                listOnFlor = Waterfall.ListOnFloor();
                // Target squares are built the same way as for total arrows, but keyed off the
                // first key's column and its direction.
                if (posInCagrDiffArrowLine == 1) listOnFlor.Remove(aux);
                if (posInCagrDiffArrowLine == 3) listOnFlor.Remove(dst);
                int inDragDestSize = WaterfallHelpers.Zoom(20) / 4;
                foreach (var number in listOnFlor) {
                    var rectAux2 = Waterfall.GetColumnRect(number);
                    var rectAux = new RectangleF(rectAux2.Left + pos2.X, rectAux2.Top + pos2.Y, rectAux2.Width, rectAux2.Height);
                    if (Waterfall.chartType == ChartType.Column) {
                        if (Waterfall.direction[aux - 1] == 1)
                            cagrDiffArrowDragDestRect.Add(number, new RectangleF(rectAux.Left + rectAux.Width / 2 - inDragDestSize / 2, rectAux.Top - inDragDestSize / 2, inDragDestSize, inDragDestSize));
                        else
                            cagrDiffArrowDragDestRect.Add(number, new RectangleF(rectAux.Left + rectAux.Width / 2 - inDragDestSize / 2, rectAux.Top + rectAux.Height - inDragDestSize / 2, inDragDestSize, inDragDestSize));
                    }
                    else if (Waterfall.chartType == ChartType.Bar) {
                        if (Waterfall.direction[aux - 1] == 1)
                            cagrDiffArrowDragDestRect.Add(number, new RectangleF(rectAux.Left + rectAux.Width - inDragDestSize / 2, rectAux.Top + rectAux.Height / 2 - inDragDestSize / 2, inDragDestSize, inDragDestSize));
                        else
                            cagrDiffArrowDragDestRect.Add(number, new RectangleF(rectAux.Left - inDragDestSize / 2, rectAux.Top + rectAux.Height / 2 - inDragDestSize / 2, inDragDestSize, inDragDestSize));
                    }
                }
            }

            // CAGR labels follow the same selection rule as total-difference labels, and adding
            // one clears the other two label lists.
            if (posInCagrDiffArrowLabel) {
                if (IsCtrlDown || selectedCagrDiffLabels.Count == 0) {
                    var auxExt = Waterfall.GetExt(selectedCagrDiffArrowLabel.Name);
                    if (!selectedCagrDiffLabels.Contains(auxExt)) {
                        selectedCagrDiffLabels.Add(auxExt);
                        if (selectedDiffLabels.Count > 0)
                            selectedDiffLabels = new List<string>();
                        if (selectedLineValueLabels.Count > 0)
                            selectedLineValueLabels = new List<string>();
                    }
                }
            }

            // Line-value labels follow the same rule, clearing the total and CAGR label lists when
            // one is added.
            if (posInLineValueArrowLabel) {
                if (IsCtrlDown || selectedLineValueLabels.Count == 0) {
                    var auxExt = Waterfall.GetExt(selectedLineValueArrowLabel.Name);
                    if (!selectedLineValueLabels.Contains(auxExt)) {
                        selectedLineValueLabels.Add(auxExt);
                        if (selectedDiffLabels.Count > 0)
                            selectedDiffLabels = new List<string>();
                        if (selectedCagrDiffLabels.Count > 0)
                            selectedCagrDiffLabels = new List<string>();
                    }
                }
            }

            // A held level-difference arrow gets drop targets on every non-total column.
            // IsLittlePosInDiffArrow tells which end of its first line is under the cursor.
            // selectedLevelDiffArrowDest is set when dragLeft equals the arrow direction in column
            // charts, and when they differ in bar charts. For example, dragLeft true with
            // direction true gives true in a column chart and false in a bar chart.
            if (posInLevelDiffArrow) {
                selectedLevelDiffArrowIndexes = Waterfall.GetExt(selectedLevelDiffArrowName);
                var arrow0Dragging = Waterfall.GetShape("rendavo_wf_level_diff_line1_" + selectedLevelDiffArrowIndexes);
                if (arrow0Dragging != null) {
                    var dragLeft = Waterfall.IsLittlePosInDiffArrow(arrow0Dragging, Cursor.Position);
                    Marshal.ReleaseComObject(arrow0Dragging);
                    var source = Waterfall.GetLevelDiffArrowSrc(selectedLevelDiffArrowIndexes);
                    var destination = Waterfall.GetLevelDiffArrowDest(selectedLevelDiffArrowIndexes);
                    var direction = Waterfall.GetLevelDiffArrowDirection(source, destination);
                    int inDragDestSize = WaterfallHelpers.Zoom(20) / 4;
                    selectedLevelDiffArrowDest = Waterfall.chartType == ChartType.Column ? dragLeft == direction : dragLeft != direction;
                    for (var c = 1; c <= numcols; c++) {
                        var rectAux0 = Waterfall.GetColumnRect(c);
                        var rectAux = new RectangleF(rectAux0.Left + pos2.X, rectAux0.Top + pos2.Y, rectAux0.Width, rectAux0.Height);
                        if (!Waterfall.IsTotal(c)) {
                            // links[c] holds the caps of column c. Its last entry and the entry at
                            // countPosV[c - 1] select the bottom and middle levels below.
                            var xCaps = Waterfall.links[c];
                            RectangleF splitRectAux = new RectangleF();
                            SeriesCollection seriesCollection = null;
                            try {
                                seriesCollection = Waterfall.pptCht.SeriesCollection();
                                // Each series except the column's split series adds a Top target
                                // at its point's top edge (column) or right end (bar). The level
                                // id is read from the point name: after the first character, the
                                // text before 'P' is parsed, so "S2P4" gives 2. A COM error ends
                                // this column's series loop but not the outer loop.
                                for (var i = 1; i <= seriesCollection.Count; i++) {
                                    var columnSplitPoint = Waterfall.GetSplitPoint2(c);
                                    if ((columnSplitPoint > 0) && (i == columnSplitPoint))
                                        continue;
                                    var series = seriesCollection.Item(i);
                                    Points points = series.Points();
                                    var point = points.Item(c);
                                    // After the loop, splitRectAux holds the rectangle of the last
                                    // series point processed. It is reused below for the middle
                                    // target's horizontal position.
                                    splitRectAux = new RectangleF((float)point.Left + pos2.X, (float)point.Top + pos2.Y, (float)point.Width, (float)point.Height);
                                    var idV = int.Parse(point.Name.Substring(1).Split('P')[0]);
                                    Marshal.ReleaseComObject(point);
                                    Marshal.ReleaseComObject(points);
                                    Marshal.ReleaseComObject(series);
                                    var src = new LevelStruct(idV, c, ChartPointPosition.Top);
                                    if (Waterfall.chartType == ChartType.Column)
                                        levelDiffArrowDragDestRect.Add(src, new RectangleF(splitRectAux.Left + splitRectAux.Width / 2 - inDragDestSize / 2, splitRectAux.Top - inDragDestSize / 2, inDragDestSize, inDragDestSize));
                                    else
                                        levelDiffArrowDragDestRect.Add(src, new RectangleF(splitRectAux.Left + splitRectAux.Width - inDragDestSize / 2, splitRectAux.Top + splitRectAux.Height / 2 - inDragDestSize / 2, inDragDestSize, inDragDestSize));
                                }
                            }
                            catch {
                                /*SKIP*/
                            }
                            finally {
                                if (seriesCollection != null)
                                    Marshal.ReleaseComObject(seriesCollection);
                            }

                            // A Bottom target is added for the last cap unless that cap is 1 on a
                            // column whose invisible entry is non-zero.
                            if (xCaps.Count > 0) {
                                if (xCaps[xCaps.Count - 1] != 1 || Waterfall.invisible[c - 1] == 0) {
                                    var idV = xCaps[xCaps.Count - 1];
                                    var src = new LevelStruct(idV, c, ChartPointPosition.Bottom);
                                    if (Waterfall.chartType == ChartType.Column)
                                        levelDiffArrowDragDestRect.Add(src, new RectangleF(rectAux.Left + rectAux.Width / 2 - inDragDestSize / 2, rectAux.Top + rectAux.Height - inDragDestSize / 2, inDragDestSize, inDragDestSize));
                                    else
                                        levelDiffArrowDragDestRect.Add(src, new RectangleF(rectAux.Left - inDragDestSize / 2, rectAux.Top + rectAux.Height / 2 - inDragDestSize / 2, inDragDestSize, inDragDestSize));
                                }
                                // Columns with direction 2 get one more target at the middle
                                // level, placed at posLimit minus the delta for column charts and
                                // plus the delta for bar charts. It is keyed TopM when the cap id
                                // is positive and BottomM otherwise.
                                if (Waterfall.direction[c - 1] == 2) {
                                    var posLimit = Waterfall.GetPosLimit(c);
                                    var posLimitDelta = Waterfall.GetPosLimitDelta((float)Waterfall.sumtotal[c - 1]);
                                    var indexCapPosV = Waterfall.countPosV[c - 1];
                                    var idV = xCaps[indexCapPosV];
                                    var src = new LevelStruct(idV, c, idV > 0 ? ChartPointPosition.TopM : ChartPointPosition.BottomM);
                                    if (Waterfall.chartType == ChartType.Column)
                                        levelDiffArrowDragDestRect.Add(src, new RectangleF(splitRectAux.Left + splitRectAux.Width / 2 - inDragDestSize / 2, posLimit - posLimitDelta + pos2.Y - inDragDestSize / 2, inDragDestSize, inDragDestSize));
                                    else
                                        levelDiffArrowDragDestRect.Add(src, new RectangleF(posLimit + posLimitDelta + pos2.X - inDragDestSize / 2, splitRectAux.Top + splitRectAux.Height / 2 - inDragDestSize / 2, inDragDestSize, inDragDestSize));
                                }
                            }
                        }
                    }
                }
            }

            // Builds drop strips for moving a level-difference label or arrow to another column
            // gap. posAux is the column the arrow currently uses.
            if (posInLevelDiffArrowLabel || posInLevelDiffArrowArrow) {
                var posAux = Waterfall.GetNumColLevelDiffArrow(selectedLevelDiffArrowName);
                if (Waterfall.chartType == ChartType.Column) {
                    // posTop starts at the shape's bottom edge and is lowered to the highest
                    // column top. posBottomMax grows to the lowest column bottom, so totalHeight
                    // spans all columns.
                    var posTop = Waterfall.Shape.Top + Waterfall.Shape.Height;
                    var posBottomMax = 0f;
                    var posRightMax = 0f;
                    for (var c = 1; c <= numcols; c++) {
                        var area = Waterfall.GetColumnRect(c);
                        if (area.Top < posTop)
                            posTop = area.Top;
                        if (area.Top + area.Height > posBottomMax)
                            posBottomMax = area.Top + area.Height;
                        if (area.Left + area.Width > posRightMax)
                            posRightMax = area.Left + area.Width;
                    }
                    var totalHeight = posBottomMax - posTop;
                    // Each strip is 6 points wide and centred in the gap between columns c and c +
                    // 1. For example, column 1 ending at 30 and column 2 starting at 40 give x =
                    // 35. On the last column every gap is offered. Otherwise the current gap is
                    // skipped and a strip 3 points past the last column is added.
                    if (posAux == Waterfall.numCols) {
                        for (var c = 1; c < numcols; c++) {
                            var rectAux1 = Waterfall.GetColumnRect(c);
                            var rectAux2 = Waterfall.GetColumnRect(c + 1);
                            RectangleF add = new RectangleF(rectAux1.Left + rectAux1.Width + ((rectAux2.Left - (rectAux1.Left + rectAux1.Width)) / 2) + pos.X, posTop + pos.Y, 6f, totalHeight);
                            levelDiffArrowLabelDragDestRect.Add(c, add);
                        }
                    }
                    else {
                        for (var c = 1; c < numcols; c++) {
                            if (c != posAux) {
                                var rectAux1 = Waterfall.GetColumnRect(c);
                                var rectAux2 = Waterfall.GetColumnRect(c + 1);
                                RectangleF add = new RectangleF(rectAux1.Left + rectAux1.Width + ((rectAux2.Left - (rectAux1.Left + rectAux1.Width)) / 2) + pos.X, posTop + pos.Y, 6f, totalHeight);
                                levelDiffArrowLabelDragDestRect.Add(c, add);
                            }
                        }
                        RectangleF constructed = Waterfall.GetColumnRect(numcols);
                        var posLeft = constructed.Left + constructed.Width + 3;
                        RectangleF add2 = new RectangleF(posLeft + pos.X, posTop + pos.Y, 6f, totalHeight);
                        levelDiffArrowLabelDragDestRect.Add(numcols, add2);
                    }

                    // When a level label is held, its alternative positions around the arrow's
                    // first line are collected, excluding the label's current position.
                    if (posInLevelDiffArrowLabel) {
                        selectedLevelDiffArrowIndexes = selectedLevelDiffArrowName.Substring(("rendavo_wf_level_diff_lbl_").Length);
                        var label0Dragging = Waterfall.GetShape("rendavo_wf_level_diff_lbl_" + selectedLevelDiffArrowIndexes);
                        var line0Dragging = Waterfall.GetShape("rendavo_wf_level_diff_line1_" + selectedLevelDiffArrowIndexes);
                        if (line0Dragging != null && label0Dragging != null) {
                            string position = Waterfall.GetLblPosLevelDiffArrow(selectedLevelDiffArrowIndexes);
                            var lineLeft = line0Dragging.Left + pos2.X;
                            var lineTop = line0Dragging.Top + pos2.Y;
                            // The slot height is the label height when the line is at least three
                            // times as tall, or less than twice as tall, as the label. Otherwise
                            // it is a third of the line minus 1. For a label 10 tall: a line of 25
                            // gives about 7.33, while lines of 35 or 15 give 10.
                            var width = line0Dragging.Height >= (label0Dragging.Height * 3) || line0Dragging.Height < (label0Dragging.Height * 2) ? label0Dragging.Height : (line0Dragging.Height / 3) - 1;
                            RectangleF add;
                            // The right-middle slot sits 6 points right of the line and the
                            // left-middle slot 12 points left. Left-side slots are not offered
                            // when the arrow is on the last column. The top and bottom slots exist
                            // only when the line is at least twice the label height.
                            if (position != "RM") {
                                add = new RectangleF(lineLeft + 6f, lineTop + line0Dragging.Height / 2 - width / 2, 6f, width);
                                levelDiffArrowLabelDragDestRectM.Add("RM", add);
                            }
                            add = new RectangleF(lineLeft - 12, lineTop + line0Dragging.Height / 2 - width / 2, 6f, width);
                            if (position != "LM" && posAux != Waterfall.numCols) {
                                levelDiffArrowLabelDragDestRectM.Add("LM", add);
                            }
                            if (line0Dragging.Height >= label0Dragging.Height * 2) {
                                add = new RectangleF(lineLeft - 12, lineTop, 6f, width);
                                if (position != "LT" && posAux != Waterfall.numCols) {
                                    levelDiffArrowLabelDragDestRectM.Add("LT", add);
                                }
                                add = new RectangleF(lineLeft - 12, lineTop + line0Dragging.Height - width, 6f, width);
                                if (position != "LB" && posAux != Waterfall.numCols) {
                                    levelDiffArrowLabelDragDestRectM.Add("LB", add);
                                }

                                add = new RectangleF(lineLeft + 06, lineTop, 06f, width);
                                if (position != "RT") {
                                    levelDiffArrowLabelDragDestRectM.Add("RT", add);
                                }
                                add = new RectangleF(lineLeft + 06, lineTop + line0Dragging.Height - width, 06f, width);
                                if (position != "RB") {
                                    levelDiffArrowLabelDragDestRectM.Add("RB", add);
                                }
                            }
                        }
                        if (line0Dragging != null)
                            Marshal.ReleaseComObject(line0Dragging);
                        if (label0Dragging != null)
                            Marshal.ReleaseComObject(label0Dragging);
                    }
                }
                else {
                    // The bar-chart variant swaps the axes. Strips run across the full bar width
                    // and sit midway between the bottom of bar c + 1 and the top of bar c. For
                    // example, bar 2 ending at 30 and bar 1 starting at 40 give y = 35. The extra
                    // strip lies 9 points above the topmost bar.
                    var posTop = Waterfall.Shape.Top + Waterfall.Shape.Height;
                    var posLeft = Waterfall.Shape.Left + Waterfall.Shape.Width;
                    var posBottomMax = 0f;
                    var posRightMax = 0f;
                    for (var c = 1; c <= numcols; c++) {
                        var area = Waterfall.GetColumnRect(c);
                        if (area.Left < posLeft)
                            posLeft = area.Left;
                        if (area.Left + area.Width > posRightMax)
                            posRightMax = area.Left + area.Width;
                        if (area.Top < posTop)
                            posTop = area.Top;
                        if (area.Top + area.Height > posBottomMax)
                            posBottomMax = area.Top + area.Height;
                    }
                    var totalWidth = posRightMax - posLeft;
                    if (posAux == Waterfall.numCols) {
                        for (var c = 1; c < numcols; c++) {
                            var rectAux1 = Waterfall.GetColumnRect(c);
                            var rectAux2 = Waterfall.GetColumnRect(c + 1);
                            RectangleF add = new RectangleF(posLeft + pos.X, rectAux2.Top + rectAux2.Height + ((rectAux1.Top - (rectAux2.Top + rectAux2.Height)) / 2) + pos.Y, totalWidth, 6f);
                            levelDiffArrowLabelDragDestRect.Add(c, add);
                        }
                    }
                    else {
                        for (var c = 1; c < numcols; c++) {
                            if (c != posAux) {
                                var rectAux1 = Waterfall.GetColumnRect(c);
                                var rectAux2 = Waterfall.GetColumnRect(c + 1);
                                RectangleF add = new RectangleF(posLeft + pos.X, rectAux2.Top + rectAux2.Height + ((rectAux1.Top - (rectAux2.Top + rectAux2.Height)) / 2) + pos.Y, totalWidth, 6f);
                                levelDiffArrowLabelDragDestRect.Add(c, add);
                            }
                        }

                        RectangleF add2 = new RectangleF(posLeft + pos.X, posTop - 9f + pos.Y, totalWidth, 6f);
                        levelDiffArrowLabelDragDestRect.Add(numcols, add2);

                    }

                    if (posInLevelDiffArrowLabel) {
                        selectedLevelDiffArrowIndexes = selectedLevelDiffArrowName.Substring(("rendavo_wf_level_diff_lbl_").Length);
                        var label0Dragging = Waterfall.GetShape("rendavo_wf_level_diff_lbl_" + selectedLevelDiffArrowIndexes);
                        var line0Dragging = Waterfall.GetShape("rendavo_wf_level_diff_line1_" + selectedLevelDiffArrowIndexes);
                        if (line0Dragging != null && label0Dragging != null) {
                            string position = Waterfall.GetLblPosLevelDiffArrow(selectedLevelDiffArrowIndexes);
                            var lineLeft = line0Dragging.Left + pos2.X;
                            var lineTop = line0Dragging.Top + pos2.Y;
                            // The same sizing rule is applied to widths, because in a bar chart
                            // the arrow line runs horizontally.
                            var width = line0Dragging.Width >= (label0Dragging.Width * 3) || line0Dragging.Width < (label0Dragging.Width * 2) ? label0Dragging.Width : (line0Dragging.Width / 3) - 1;
                            RectangleF add;
                            // The label slots are rotated for bar charts: the right positions sit
                            // 12 points above the line, the left positions 6 points below, and the
                            // top and bottom variants sit at the line's right and left ends.
                            if (position != "RM") {
                                add = new RectangleF(lineLeft + line0Dragging.Width / 2 - width / 2, lineTop - 12, width, 6f);
                                levelDiffArrowLabelDragDestRectM.Add("RM", add);
                            }
                            add = new RectangleF(lineLeft + line0Dragging.Width / 2 - width / 2, lineTop + 6, width, 6f);
                            if (position != "LM" && posAux != Waterfall.numCols) {
                                levelDiffArrowLabelDragDestRectM.Add("LM", add);
                            }
                            if (line0Dragging.Width >= label0Dragging.Width * 2) {
                                add = new RectangleF(lineLeft + line0Dragging.Width - width - 2, lineTop + 6, width, 6f);
                                if (position != "LT" && posAux != Waterfall.numCols) {
                                    levelDiffArrowLabelDragDestRectM.Add("LT", add);
                                }
                                add = new RectangleF(lineLeft + 2, lineTop + 06, width, 06f);
                                if (position != "LB" && posAux != Waterfall.numCols) {
                                    levelDiffArrowLabelDragDestRectM.Add("LB", add);
                                }

                                add = new RectangleF(lineLeft + line0Dragging.Width - width - 2, lineTop - 12, width, 6f);
                                if (position != "RT") {
                                    levelDiffArrowLabelDragDestRectM.Add("RT", add);
                                }
                                add = new RectangleF(lineLeft + 2, lineTop - 12, width, 6f);
                                if (position != "RB") {
                                    levelDiffArrowLabelDragDestRectM.Add("RB", add);
                                }

                            }
                        }

                        if (line0Dragging != null)
                            Marshal.ReleaseComObject(line0Dragging);
                        if (label0Dragging != null)
                            Marshal.ReleaseComObject(label0Dragging);

                    }
                }

                // Level-difference labels share selectedDiffLabels with total-difference labels.
                // The same Ctrl-or-empty rule applies, and adding one clears the CAGR and
                // line-value lists.
                if (selectedLevelDiffArrowLabel != null) {
                    if (IsCtrlDown || selectedDiffLabels.Count == 0) {
                        var auxExt = Waterfall.GetExt(selectedLevelDiffArrowLabel.Name);
                        if (!selectedDiffLabels.Contains(auxExt)) {
                            selectedDiffLabels.Add(auxExt);
                            if (selectedCagrDiffLabels.Count > 0)
                                selectedCagrDiffLabels = new List<string>();
                            if (selectedLineValueLabels.Count > 0)
                                selectedLineValueLabels = new List<string>();
                        }
                    }
                }
            }
            
            // A press on a total label drops the data-point selection. A press anywhere else drops
            // the total-label selection. Header labels get the same treatment next.
            if (posInTotalLabel)
                selectedPoints = new List<Point>();
            else
                selectedTotalLabels = new List<int>();
            if (posInHeaderLabel)
                selectedPoints = new List<Point>();
            else
                selectedHeaders = new List<int>();
            // When the point under the cursor is unresolved, or is series 1 of a column whose
            // invisible entry is non-zero, the point is rebuilt from the label name's suffix.
            // splitPoint2 keeps the value computed for the original hit.
            if (posInLabel) {
                if (chartPoint.X == 0 || chartPoint.X == 1 && Waterfall.invisible[chartPoint.Y - 1] != 0) {
                    string position = selectedLabel.Name.StartsWith("rendavo_wf_lbl_") ? selectedLabel.Name.Substring(("rendavo_wf_lbl_").Length) : "";
                    chartPoint = Waterfall.GetChartPoint(position);
                    wfPoint = Waterfall.GetWfPoint(chartPoint);
                    currentSerie = wfPoint.X;
                    currentPoint = wfPoint.Y;
                    multPoint = splitPoint2 != 0 && (chartPoint.X == 1 || chartPoint.X == splitPoint2) ? new Point(1, chartPoint.Y) : new Point(chartPoint.X, chartPoint.Y);
                }
                // A left press on the label of the point pressed last time narrows the selection
                // to that single point, folding split series into series 1. Otherwise the whole
                // series is selected, unless the single selected point already matches this point.
                if (currentSerie == oldSerie && currentPoint == oldPoint && mouseDown) {
                    selectedPoints = new List<Point>();
                    if (splitPoint2 != 0 && (chartPoint.X == 1 || chartPoint.X == splitPoint2))
                        selectedPoints.Add(new Point(1, chartPoint.Y));
                    else
                        selectedPoints.Add(chartPoint);
                }
                else {
                    if (!selectedPoints.Count.Equals(0)) {
                        if ((!multPoint.X.Equals(selectedPoints[0].X) || !chartPoint.Y.Equals(selectedPoints[0].Y)) && (selectedPoints.Count == 1)) {
                            currentSerieStart = 0;
                            currentPointStart = 0;
                            currentSerieEnd = 0;
                            currentPointEnd = 0;
                            selectedPoints = GetSeriePoints();
                        }
                    }
                    else {
                        currentSerieStart = 0;
                        currentPointStart = 0;
                        currentSerieEnd = 0;
                        currentPointEnd = 0;
                        selectedPoints = GetSeriePoints();
                    }
                }
            }

            // The range selection is reset when no series is hit now, none was hit last time, or a
            // total column is hit. The point selection is kept only while a total column is
            // remembered in oldTotal.
            if ((currentSerie == 0 || oldSerie == 0) || isChartPointTotal) {
                currentSerieStart = 0;
                currentPointStart = 0;
                currentSerieEnd = 0;
                currentPointEnd = 0;
                oldSerie = oldPoint = 0;
                multiplicity = false;
                if (oldTotal == 0)
                    selectedPoints = new List<Point>();
            }

            if (chartPoint.X == 0)
                oldTotal = 0;

            // A left press on a data label prepares a label drag and returns. The exception is a
            // Shift press on a different point, which falls through to extend the range. Neighbour
            // column and total-label rectangles are Empty at the first and last columns. Errors
            // while reading the text frame are logged and the drag setup still completes.
            if (e.Button == MouseButtons.Left) {
                if (posInLabel && currentSerie > 0) {
                    if (!(IsShiftDown && (oldSerie != 0) && (currentSerie != oldSerie || currentPoint != oldPoint))) {
                        ColumnRectM1 = currentPoint <= 1 ? RectangleF.Empty : Waterfall.GetColumnRect(currentPoint - 1);
                        ColumnRectP1 = currentPoint >= numcols ? RectangleF.Empty : Waterfall.GetColumnRect(currentPoint + 1);
                        var shape = currentPoint <= 1 ? null : Waterfall.GetShape("rendavo_wf_lbl_total_" + (currentPoint - 1));
                        TotalLabelRectM1 = shape == null ? RectangleF.Empty : new RectangleF(shape.Left, shape.Top, shape.Width, shape.Height);
                        if (shape != null)
                            Marshal.ReleaseComObject(shape);
                        shape = currentPoint >= numcols ? null : Waterfall.GetShape("rendavo_wf_lbl_total_" + (currentPoint + 1));
                        TotalLabelRectP1 = shape == null ? RectangleF.Empty : new RectangleF(shape.Left, shape.Top, shape.Width, shape.Height);
                        if (shape != null)
                            Marshal.ReleaseComObject(shape);
                        TextFrame2 textFrame2 = null;
                        TextRange2 textRange2 = null;
                        try {
                            textFrame2 = selectedLabel.TextFrame2;
                            textRange2 = textFrame2.TextRange;
                            TextRect = new RectangleF(textRange2.BoundLeft, textRange2.BoundTop, textRange2.BoundWidth, textRange2.BoundHeight);
                            ptRect = Waterfall.GetPtRect(chartPoint);
                            CalculatePossibleRects(FitTextH(textRange2));
                        }
                        catch (Exception e2) {
                            UiHelpers.LogError(e2);
                        }
                        finally {
                            if (textRange2 != null)
                                Marshal.ReleaseComObject(textRange2);
                            if (textFrame2 != null)
                                Marshal.ReleaseComObject(textFrame2);
                        }

                        ShapeStartPosition = new PointF(selectedLabel.Left, selectedLabel.Top);
                        ShapeEndPosition = new PointF(selectedLabel.Left + selectedLabel.Width, selectedLabel.Top + selectedLabel.Height);
                        SetCursor(Cursors.SizeAll);
                        // Switching to another series reselects the whole series before oldSerie
                        // and oldPoint record this press for the next comparison.
                        if (oldSerie != wfPoint.X)
                            selectedPoints = GetSeriePoints();
                        oldSerie = wfPoint.X;
                        oldPoint = wfPoint.Y;

                        return;
                    }
                }
            }

            // The total-label number is the name suffix. On a left press, a label that is already
            // selected becomes the only selection. Shift selects the range from the first selected
            // number to this one, so [2] then Shift on 5 gives [2,3,4,5]. Ctrl adds this number.
            // Any other press selects every column unless this label is already selected.
            if (posInTotalLabel) {
                var text = int.Parse(selectedLabel.Name.Substring(("rendavo_wf_lbl_total_").Length));
                if (e.Button == MouseButtons.Left) {
                    if (selectedTotalLabels.Contains(text))
                        selectedTotalLabels = new List<int>() { text };
                    else if (IsShiftDown || IsCtrlDown) {
                        if (selectedTotalLabels.Count > 0) {
                            if (IsShiftDown) {
                                int ini = Math.Min(selectedTotalLabels[0], text);
                                int fin = Math.Max(selectedTotalLabels[0], text);
                                selectedTotalLabels = new List<int>();
                                for (int i = ini; i <= fin; i++)
                                    selectedTotalLabels.Add(i);
                            }
                            else if (IsCtrlDown) {
                                if (!selectedTotalLabels.Contains(text))
                                    selectedTotalLabels.Add(text);
                            }
                        } 
                        else {
                            if (selectedTotalLabels.Count == 0 || !selectedTotalLabels.Contains(text)) {
                                selectedTotalLabels = new List<int>();
                                for (var i = 1; i <= Waterfall.numCols; i++)
                                    selectedTotalLabels.Add(i);
                            }
                        }
                    } else {
                        if (selectedTotalLabels.Count == 0 || !selectedTotalLabels.Contains(text)) {
                            selectedTotalLabels = new List<int>();
                            for (var i = 1; i <= Waterfall.numCols; i++)
                                selectedTotalLabels.Add(i);
                        }
                    }
                }
                else {
                    if (selectedTotalLabels.Count == 0 || !selectedTotalLabels.Contains(text)) {
                        selectedTotalLabels = new List<int>();
                        for (var i = 1; i <= Waterfall.numCols; i++)
                            selectedTotalLabels.Add(i);
                    }
                }
            }

            // Headers follow the same rules as total labels. Ctrl can append without a duplicate
            // check because a header that is already selected took the first branch.
            if (posInHeaderLabel) {
                var text = int.Parse(selectedLabel.Name.Substring(("rendavo_wf_lbl_header_").Length));
                if (e.Button == MouseButtons.Left) {
                    if (selectedHeaders.Contains(text))
                        selectedHeaders = new List<int>() { text };
                    else if (IsShiftDown || IsCtrlDown) {
                        if (selectedHeaders.Count > 0) {
                            if (IsShiftDown) {
                                int ini = Math.Min(selectedHeaders[0], text);
                                int fin = Math.Max(selectedHeaders[0], text);
                                selectedHeaders = new List<int>();
                                for (int i = ini; i <= fin; i++)
                                    selectedHeaders.Add(i);
                            }
                            else if (IsCtrlDown) {
                                selectedHeaders.Add(text);
                            }
                        }
                        else {
                            if (selectedHeaders.Count == 0 || !selectedHeaders.Contains(text)) {
                                selectedHeaders = new List<int>();
                                for (var i = 1; i <= Waterfall.numCols; i++)
                                    selectedHeaders.Add(i);
                            }
                        }
                    } else {
                        if (selectedHeaders.Count == 0 || !selectedHeaders.Contains(text)) {
                            selectedHeaders = new List<int>();
                            for (var i = 1; i <= Waterfall.numCols; i++)
                                selectedHeaders.Add(i);
                        }
                    }
                }
                else {
                    if (selectedHeaders.Count == 0 || !selectedHeaders.Contains(text)) {
                        selectedHeaders = new List<int>();
                        for (var i = 1; i <= Waterfall.numCols; i++)
                            selectedHeaders.Add(i);
                    }
                }
            }

            // The legend hit area is widened by a zoomed 4 points on the side named by
            // dragTypeLegend, so its resize edge can be grabbed.
            var shadow = WaterfallHelpers.Zoom(4);

            selectedLegendRect = Waterfall.GetLegendInPosition(Cursor.Position, dragTypeLegend == DragType.Left ? shadow : 0, dragTypeLegend == DragType.Right ? shadow : 0, dragTypeLegend == DragType.Up ? shadow : 0, dragTypeLegend == DragType.Down ? shadow : 0);
            // A legend hit stores its starting rectangle, position and layout for a later drag or
            // resize. The cursor becomes a cross on a resize edge and the move cursor otherwise.
            if (selectedLegendRect.Width > 0) {
                isLegendVisible = true;
                selectedLegendElementsRect = Waterfall.GetLegendElementInPosition(Cursor.Position);
                startSelectedLegendRect = new RectangleF(selectedLegendRect.Left, selectedLegendRect.Top, selectedLegendRect.Width, selectedLegendRect.Height);
                selectedLegendPosition = Waterfall.GetLegendPosition();
                var legendStruct = Waterfall.GetLegendStruct(selectedLegendPosition);
                selectedLegendNumElem = legendStruct.NumElements;
                selectedLegendNumCol = legendStruct.NumColumns;
                if (e.Button == MouseButtons.Left)
                    CalculateLegendPossibleRects();
                SetCursor(dragTypeLegend == DragType.Left || dragTypeLegend == DragType.Right || dragTypeLegend == DragType.Up || dragTypeLegend == DragType.Down ? Cursors.Cross : Cursors.SizeAll);
                //get series from clicked legend item
                if (selectedLegendElementsRect.Count > 0) {
                    // The clicked legend elements give the series number through their name
                    // suffix. With plus/minus colours only the Plus_ and Minus_ colour names
                    // count, and text names always count. int.TryParse writes 0 when the suffix is
                    // not a number, and the last matching element wins.
                    var plusMinus = Waterfall.Layout.dicFillColorsPlus.Count > 0 || Waterfall.Layout.dicFillColorsMinus.Count > 0;
                    foreach (var name in selectedLegendElementsRect.Keys) {
                        if (!plusMinus) {
                            if (name.StartsWith("rendavo_waterfall_legend_Color_"))
                                int.TryParse(name.Substring(("rendavo_waterfall_legend_Color_").Length), out currentSerie);
                        }
                        else {
                            if (name.StartsWith("rendavo_waterfall_legend_Color_Plus_"))
                                int.TryParse(name.Substring(("rendavo_waterfall_legend_Color_Plus_").Length), out currentSerie);
                            if (name.StartsWith("rendavo_waterfall_legend_Color_Minus_"))
                                int.TryParse(name.Substring(("rendavo_waterfall_legend_Color_Minus_").Length), out currentSerie);
                        }
                        if (name.StartsWith("rendavo_waterfall_legend_Text_"))
                            int.TryParse(name.Substring(("rendavo_waterfall_legend_Text_").Length), out currentSerie);
                    }
                }
            }

            // On a left press on a total column, the same total pressed again selects just that
            // point; otherwise every total point is selected as (1, column). The press ends after
            // oldTotal is recorded. A right press adds all totals when nothing is selected or a
            // different total was remembered.
            if (isChartPointTotal) {
                if (e.Button == MouseButtons.Left) {
                    selectedPoints = new List<Point>();
                    if (oldTotal != 0 && oldTotal == chartPoint.Y) {
                        selectedPoints.Add(chartPoint);
                    }
                    else {
                        foreach (var totalPoint in Waterfall.GetTotalPoints()) {
                            selectedPoints.Add(new Point(1, totalPoint));
                        }
                    }
                    oldTotal = chartPoint.Y;
                    return;
                }
                else {
                    if (selectedPoints.Count == 0 || (oldTotal != 0 && oldTotal != chartPoint.Y)) {
                        foreach (var totalPoint in Waterfall.GetTotalPoints()) {
                            selectedPoints.Add(new Point(1, totalPoint));
                        }
                    }
                }
            }

            // A left press on a series point rebuilds the selection from scratch. The series flag
            // is set when the point lies inside the current Shift range, or when it is the point
            // pressed last time. A second press on a selected point therefore narrows to that one
            // point.
            if (e.Button == MouseButtons.Left && currentSerie > 0) {
                oldTotal = 0;
                selectedPoints = new List<Point>();
                bool series = false;
                if (multiplicity && currentSerie >= currentSerieStart && currentSerie <= currentSerieEnd) {
                    for (var s = currentSerieStart; s <= currentSerieEnd; s++) {
                        var xPoints = Waterfall.GetSeriePointsWf(s).Where(i => i.Y >= currentPointStart && i.Y <= currentPointEnd).ToList();
                        if (xPoints.Contains(wfPoint)) {
                            series = true;
                            break;
                        }
                    }
                }
                else if (currentSerie == oldSerie && currentPoint == oldPoint) {
                    series = true;
                }

                if (series) {
                    if (splitPoint2 != 0 && (chartPoint.X == 1 || chartPoint.X == splitPoint2))
                        selectedPoints.Add(new Point(1, chartPoint.Y));
                    else
                        selectedPoints.Add(chartPoint);
                    multiplicity = false;
                    oldSerie = wfPoint.X;
                    oldPoint = wfPoint.Y;
                    return;
                }

                // For a Shift press with an anchor, a rectangle of series and points spanning both
                // presses is selected. For example, anchor (2,5) and press (4,3) give series 2..4
                // and points 3..5. Without Shift, selectedPoints was just emptied, so this branch
                // reselects the whole series.
                if (currentSerie != oldSerie || currentPoint != oldPoint) {
                    if ((oldSerie != 0) && IsShiftDown) {
                        currentSerieStart = oldSerie;
                        currentPointStart = oldPoint;
                        var ini = Math.Min(currentSerieStart, currentSerie);
                        var fin = Math.Max(currentSerieStart, currentSerie);
                        var icp = Math.Min(currentPointStart, currentPoint);
                        var fcp = Math.Max(currentPointStart, currentPoint);
                        currentSerieStart = ini;
                        currentSerieEnd = fin;
                        currentPointStart = icp;
                        currentPointEnd = fcp;
                        multiplicity = true;
                        selectedPoints = GetMultiplicityPoints();
                    }
                    else {
                        if (selectedPoints.Count == 0) {
                            currentSerieStart = 0;
                            currentPointStart = 0;
                            currentSerieEnd = 0;
                            currentPointEnd = 0;
                            selectedPoints = GetSeriePoints();
                        }
                    }
                }

                oldSerie = wfPoint.X;
                oldPoint = wfPoint.Y;
                overlay.Refresh();
                return;
            }

            // A press on empty chart area with an active drag mode records the shape's start
            // position. It also records the screen-pixel margins between each overlay edge and the
            // chart shape, each plus a zoomed 20. For example, Left 100, shape left 80 and adjust
            // 20 give scrollH 40.
            if (currentSerie == 0 && selectedLabel == null && selectedLegendRect.Width == 0 && !isChartPointTotal) {
                dragFormSelected = false;
                if (dragType != DragType.None) {
                    pptWindow = null;
                    try {
                        pptWindow = PowerPointHelpers.PptApp.ActiveWindow;
                        dragFormSelected = true;
                        SetCursor(dragType == DragType.Move ? Cursors.SizeAll : Cursors.Cross);
                        startPositionShape = new PointF(Waterfall.Shape.Left, Waterfall.Shape.Top);
                        var tlX = pptWindow.PointsToScreenPixelsX(Waterfall.Shape.Left);
                        var brX = pptWindow.PointsToScreenPixelsX(Waterfall.Shape.Left + Waterfall.Shape.Width);
                        var tlY = pptWindow.PointsToScreenPixelsY(Waterfall.Shape.Top);
                        var brY = pptWindow.PointsToScreenPixelsY(Waterfall.Shape.Top + Waterfall.Shape.Height);
                        var adjust = UiHelpers.Zoom(20, pptWindow.HWND);
                        scrollH = Left - tlX + adjust;
                        scrollV = Top - tlY + adjust;
                        scrollHR = brX - (Left + Width) + adjust;
                        scrollVB = brY - (Top + Height) + adjust;
                    }
                    catch {
                        /*SKIP*/
                    }
                    finally {
                        if (pptWindow != null) Marshal.ReleaseComObject(pptWindow);
                    }
                }
            }

            // For a press on a series that none of the branches above consumed, the selection is
            // reconciled the same way as for data labels: the whole series is reselected unless
            // the single selected point matches this one.
            if (currentSerie != 0) {
                if (!selectedPoints.Count.Equals(0)) {
                    if ((!multPoint.X.Equals(selectedPoints[0].X) || !chartPoint.Y.Equals(selectedPoints[0].Y)) && (selectedPoints.Count == 1)) {
                        currentSerieStart = 0;
                        currentPointStart = 0;
                        currentSerieEnd = 0;
                        currentPointEnd = 0;
                        selectedPoints = GetSeriePoints();
                    }
                }
                else {
                    currentSerieStart = 0;
                    currentPointStart = 0;
                    currentSerieEnd = 0;
                    currentPointEnd = 0;
                    selectedPoints = GetSeriePoints();
                }
            }

            // A right press chooses exactly one context menu by priority: data series or totals,
            // total labels, arrow labels, arrow lines, legend, axis titles, headers, axes, and
            // finally the general menu.
            if (e.Button == MouseButtons.Right) {
                diffArrowsContextMenu.Items["ArrowDifferenceReverse"].Visible = false;
                var rectColumn = currentPoint > 0 && currentPoint <= numcols ? Waterfall.GetColumnRect(currentPoint) : RectangleF.Empty;
                var posInColumn = Waterfall.IsPositionInRect(rectColumn, Cursor.Position);
                
                if (posInColumn) Waterfall.IsTotal(chartPoint.Y);
                var shape = Waterfall.GetShape("rendavo_wf_lbl_total_" + currentPoint);
                if (shape != null) Marshal.ReleaseComObject(shape);
                overlay.Refresh();
                var hasSelectedLegendRect = selectedLegendRect.Width > 0;
                // The general menu items are shown only when the press hit nothing specific: no
                // series, total, legend, label, axis or selected arrow.
                var canShowDataSeriesMenu = (currentSerie > 0 || (currentSerieStart > 0 && currentSerieEnd > 0)) && !hasSelectedLegendRect;
                var canAddGlobalItems = selectedTotalDiffArrowName.Length > 0 || selectedLevelDiffArrowName.Length > 0 || selectedCagrDiffArrowName.Length > 0 || selectedLineValueArrowName.Length > 0;
                var posCorrect = !canShowDataSeriesMenu && !isChartPointTotal && !hasSelectedLegendRect && selectedLabel == null && !posInAxis && !canAddGlobalItems;
                contextMenu.Items["Layouts"].Visible = posCorrect;
                contextMenu.Items["ColorSchemesMenu"].Visible = posCorrect;
                contextMenu.Items["EditDataMenu"].Visible = posCorrect;
                contextMenu.Items["LabelsGeneral"].Visible = posCorrect;
                contextMenu.Items["TotalLabelsGeneral"].Visible = posCorrect;
                contextMenu.Items["ChangeTypeToBar"].Visible = posCorrect && Waterfall.pptCht.ChartType == XlChartType.xlColumnStacked;
                contextMenu.Items["ChangeTypeToColumn"].Visible = posCorrect && Waterfall.pptCht.ChartType == XlChartType.xlBarStacked;
                var plusMinus = Waterfall.Layout.dicFillColorsPlus.Count > 0 || Waterfall.Layout.dicFillColorsMinus.Count > 0;
                contextMenu.Items["LineValueArrowMenu"].Visible = posCorrect;
                var hasLegendItem = hasSelectedLegendRect;
                listOnFlor = new List<int>();
                // Floor columns are listed only for a press on a column, with no arrow selected,
                // whose direction is not 2. An empty list hides the difference-arrow items below.
                if (posInColumn && !canAddGlobalItems) if (Waterfall.GetDirection(chartPoint.Y) != 2) listOnFlor = Waterfall.ListOnFloor();
                var isLegendVisible = Waterfall.GetLegendPosition() != LegendPosition.No;
                contextMenu.Items["AddLegend"].Visible = posCorrect && !isLegendVisible;
                var hasSeriesColor = false;
                var hasSeriesText = false;
                // Legend element names that contain "Color" enable the series colour item, and any
                // other element enables the series text item.
                if (hasLegendItem) {
                    foreach (var key in selectedLegendElementsRect.Keys) {
                        if (key.Contains(nameof(Color)))
                            hasSeriesColor = true;
                        else
                            hasSeriesText = true;
                    }
                }
                contextMenu.Items["Axis"].Visible = posCorrect;
                contextMenu.Items["AxisTitle"].Visible = posCorrect;
                foreach (ToolStripSeparator item in separatorsGlobal)
                    item.Visible = posCorrect;
                foreach (ToolStripSeparator item in separatorsSelected)
                    item.Visible = canShowDataSeriesMenu && !hasLegendItem;
                // Delete is offered when any selected point has a label. Add is offered when any
                // unlabelled point has a visible extent (height in column charts, width in bar
                // charts) and is not its column's split series.
                if (canShowDataSeriesMenu || isChartPointTotal) {
                    var labelsPoints = Waterfall.GetLabelPoints();
                    var canDelete = false;
                    var canAdd = false;
                    foreach (var wfPoint2 in selectedPoints) {
                        if (labelsPoints.Contains(wfPoint2)) {
                            canDelete = true;
                        }
                        else {
                            RectangleF chartPointRect = Waterfall.GetChartPointRect(wfPoint2);
                            if ((Waterfall.chartType == ChartType.Column && chartPointRect.Height > 0) || (Waterfall.chartType == ChartType.Bar && chartPointRect.Width > 0)) {
                                var sp2 = Waterfall.GetSplitPoint2(wfPoint2.Y);
                                if (wfPoint2.X != sp2)
                                    canAdd = true;
                            }
                        }
                    }
                    formatBarItemSeries.Visible = !isChartPointTotal && canDelete && posInLabel;
                    seriesContextMenu.Items["Labels_Set"].Visible = !isChartPointTotal && selectedPoints.Count == 1 && labelsPoints.Contains(selectedPoints[0]) && posInLabel;
                    seriesContextMenu.Items["Labels_Delete"].Visible = !isChartPointTotal && canDelete && posInLabel;
                    seriesContextMenu.Items["Labels_Add"].Visible = !isChartPointTotal && canAdd && !posInLabel;
                    seriesContextMenu.Items["Color"].Visible = !plusMinus && !posInLabel;
                    seriesContextMenu.Items["Color"].Text = selectedPoints.Count > 1 ? resources.GetString("CM_SetSeriesColor") : resources.GetString("CM_SetDataPointColor");
                    if (posInColumn) {
                        // Difference arrows need at least two floor columns, including this one.
                        // An arrow that already exists in either orientation, found through the
                        // normal or reversed extension, hides its add item. Total and CAGR arrows
                        // are checked separately.
                        var addTotalDiff = listOnFlor.Count > 1 && listOnFlor.Contains(chartPoint.Y);
                        var existsTotalDiffNormalMode = false;
                        var existsTotalDiffReverseMode = false;
                        if (addTotalDiff) {
                            var chartPointN = chartPoint.Y;
                            var ext = Waterfall.GetTotalDiffArrowExt(chartPointN);
                            if (ext.Length == 0) {
                                addTotalDiff = false;
                            }
                            else {
                                var arrow0 = Waterfall.GetShape("rendavo_wf_total_diff_line1_" + ext);
                                if (arrow0 != null) {
                                    Marshal.ReleaseComObject(arrow0);
                                    existsTotalDiffNormalMode = true;
                                }
                                else {
                                    var ext2 = Waterfall.ReverseTotalDifArrowExt(ext);
                                    arrow0 = Waterfall.GetShape("rendavo_wf_total_diff_line1_" + ext2);
                                    if (arrow0 != null) {
                                        Marshal.ReleaseComObject(arrow0);
                                        existsTotalDiffNormalMode = true;
                                    }
                                }

                                var arrowCagr0 = Waterfall.GetShape("rendavo_wf_cagr_diff_line1_cagr_" + ext);
                                if (arrowCagr0 != null) {
                                    Marshal.ReleaseComObject(arrowCagr0);
                                    existsTotalDiffReverseMode = true;
                                }
                                else {
                                    var ext2 = Waterfall.ReverseCagrDifArrowExt(ext);
                                    arrowCagr0 = Waterfall.GetShape("rendavo_wf_cagr_diff_line1_cagr_" + ext2);
                                    if (arrowCagr0 != null) {
                                        Marshal.ReleaseComObject(arrowCagr0);
                                        existsTotalDiffReverseMode = true;
                                    }
                                }
                            }
                        }
                        seriesContextMenu.Items["TotalDifferenceArrowMenu"].Visible = addTotalDiff && !existsTotalDiffNormalMode && !posInLabel;
                        seriesContextMenu.Items["CagrDifferenceArrowMenu"].Visible = addTotalDiff && !existsTotalDiffReverseMode && !posInLabel;

                        // The variable is reused for level arrows. One is offered on a non-total
                        // point only when no level arrow exists between this point's top and
                        // bottom levels, checked in both orders with position "RM".
                        addTotalDiff = !isChartPointTotal;
                        if (addTotalDiff) {
                            var src = new LevelStruct(chartPoint.X, chartPoint.Y, ChartPointPosition.Top);
                            var dst = new LevelStruct(chartPoint.X, chartPoint.Y, ChartPointPosition.Bottom);
                            var ext = Waterfall.GetLevelDiffArrowExt(dst, src, Waterfall.numCols, "RM");
                            var arrow0 = Waterfall.GetShape("rendavo_wf_level_diff_line1_" + ext);
                            if (arrow0 != null) {
                                Marshal.ReleaseComObject(arrow0);
                                addTotalDiff = false;
                            }
                            else {
                                ext = Waterfall.GetLevelDiffArrowExt(src, dst, Waterfall.numCols, "RM");
                                arrow0 = Waterfall.GetShape("rendavo_wf_level_diff_line1_" + ext);
                                if (arrow0 != null) {
                                    Marshal.ReleaseComObject(arrow0);
                                    addTotalDiff = false;
                                }
                            }
                        }
                        seriesContextMenu.Items["LevelDifferenceArrowMenu"].Visible = addTotalDiff && !posInLabel;

                        // Adding total labels is offered when any selected column has no total
                        // label yet.
                        var canTotalLabelsAdd = false;
                        var totalLabelColumns = Waterfall.GetTotalLabelColumns();
                        foreach (var point in selectedPoints) {
                            if (!totalLabelColumns.Contains(point.Y))
                                canTotalLabelsAdd = true;
                        }
                        seriesContextMenu.Items["TotalLabelsAdd"].Visible = canTotalLabelsAdd && !posInLabel;
                    }
                    else {
                        seriesContextMenu.Items["TotalDifferenceArrowMenu"].Visible = false;
                        seriesContextMenu.Items["LevelDifferenceArrowMenu"].Visible = false;
                        seriesContextMenu.Items["CagrDifferenceArrowMenu"].Visible = false;
                        seriesContextMenu.Items["TotalLabelsAdd"].Visible = false;
                    }

                    if (!isChartPointTotal)
                        ((FormatBar)formatBarItemSeries.Control).Initialize(GetPtLabelTextProperty(), LabelType.ChartPoint);
                    seriesContextMenu.Show(Cursor.Position.X, Cursor.Position.Y);
                }
                else if (posInTotalLabel) {
                    ((FormatBar)formatBarItemTotalLabels.Control).Initialize(GetTotalLabelTextProperty(), LabelType.ChartTotal);
                    totalLabelsContextMenu.Items["TotalLabelsSet"].Visible = posInTotalLabel && selectedTotalLabels.Count == 1;
                    totalLabelsContextMenu.Show(Cursor.Position.X, Cursor.Position.Y);
                }
                else if (posInTotalDiffArrowLabel || posInLevelDiffArrowLabel || posInCagrDiffArrowLabel || posInLineValueArrowLabel) {
                    if (posInTotalDiffArrowLabel) {
                        ((FormatBar)formatBarItemDiffArrows.Control).Initialize(Waterfall.GetDiffArrowTextProperty(selectedTotalDiffArrowLabel.Name), LabelType.DiffArrow);
                        diffArrowsContextMenu.Items["ArrowDifferenceReverse"].Visible = (selectedDiffLabels.Count == 1);
                    }
                    else if (posInLevelDiffArrowLabel) {
                        ((FormatBar)formatBarItemDiffArrows.Control).Initialize(Waterfall.GetDiffArrowTextProperty(selectedLevelDiffArrowLabel.Name), LabelType.DiffArrow);
                        diffArrowsContextMenu.Items["ArrowDifferenceReverse"].Visible = (selectedDiffLabels.Count == 1);
                    }
                    else if (posInCagrDiffArrowLabel) {
                        ((FormatBar)formatBarItemDiffArrows.Control).Initialize(Waterfall.GetDiffArrowTextProperty(selectedCagrDiffArrowLabel.Name), LabelType.DiffArrowCagr);
                        diffArrowsContextMenu.Items["ArrowDifferenceReverse"].Visible = (selectedCagrDiffLabels.Count == 1);
                    }
                    else if (posInLineValueArrowLabel) {
                        ((FormatBar)formatBarItemDiffArrows.Control).Initialize(Waterfall.GetDiffArrowTextProperty(selectedLineValueArrowLabel.Name), LabelType.LineValue);
                        diffArrowsContextMenu.Items["ArrowDifferenceReverse"].Visible = false;
                    }
                    // The menu is shown before its first item and AutoSize are adjusted. Arrow
                    // labels keep the first item, while bare arrow lines hide it and use a fixed
                    // width of 170.
                    diffArrowsContextMenu.Show(Cursor.Position.X, Cursor.Position.Y);
                    diffArrowsContextMenu.Items[0].Visible = true;
                    diffArrowsContextMenu.AutoSize = true;
                }
                else if (canAddGlobalItems) {
                    diffArrowsContextMenu.Show(Cursor.Position.X, Cursor.Position.Y);
                    diffArrowsContextMenu.Items[0].Visible = false;
                    diffArrowsContextMenu.AutoSize = false;
                    diffArrowsContextMenu.Width = 170;
                }
                else if (hasSelectedLegendRect) {
                    ((FormatBar)formatBarItemLegend.Control).Initialize(GetLegendTextProperty(), LabelType.Legend);
                    legendContextMenu.Items["SeriesColor"].Visible = hasSeriesColor && !plusMinus;
                    legendContextMenu.Items["SeriesText"].Visible = hasSeriesText;
                    legendContextMenu.Show(Cursor.Position.X, Cursor.Position.Y);
                }
                else if (posInCategoryAxisTitle || posInValueAxisTitle) {
                    ((FormatBar)formatBarItemAxisTitle.Control).Initialize(GetAxisTitleTextProperty(), LabelType.AxisTitle);
                    // The orientation item applies only to the title of the vertical axis: the
                    // value axis in a stacked column chart and the category axis in a stacked bar
                    // chart.
                    axisTitleContextMenu.Items["AxisTitleOrientation"].Visible = (Waterfall.pptCht.ChartType == XlChartType.xlColumnStacked && posInValueAxisTitle) || (Waterfall.pptCht.ChartType == XlChartType.xlBarStacked && posInCategoryAxisTitle);
                    axisTitleContextMenu.Show(Cursor.Position.X, Cursor.Position.Y);
                }
                else if (posInHeaderLabel) {
                    ((FormatBar)formatBarItemAxisLabels.Control).Initialize(GetAxisLabelTextProperty(), LabelType.AxisCategory);
                    axisLabelsContextMenu.Items["SetAxisLabel"].Visible = posInHeaderLabel && selectedHeaders.Count == 1;
                    axisLabelsContextMenu.Show(Cursor.Position.X, Cursor.Position.Y);
                }
                else if (posInAxis) {
                    // The axis menu reflects the live chart. Tick-label and title check states and
                    // their format bars follow the axis under the cursor, and the COM axis objects
                    // are released before the menu opens.
                    Axes axes = Waterfall.pptCht.Axes(Type.Missing, XlAxisGroup.xlPrimary);
                    var axisType = posInCategoryAxis ? AxisType.Category : AxisType.Values;
                    var axis = posInCategoryAxis ? axes.Item(XlAxisType.xlCategory, XlAxisGroup.xlPrimary) : axes.Item(XlAxisType.xlValue, XlAxisGroup.xlPrimary);
                    var visibleTickLabels = Waterfall.IsTickLabels(axisType);
                    var visibleTitle = axis.HasTitle;
                    Marshal.ReleaseComObject(axis);
                    Marshal.ReleaseComObject(axes);
                    ((ToolStripMenuItem)axisContextMenu.Items["AxisMenuLabels"]).CheckState = visibleTickLabels ? CheckState.Checked : CheckState.Unchecked;
                    ((ToolStripMenuItem)axisContextMenu.Items["AxisMenuTitle"]).CheckState = visibleTitle ? CheckState.Checked : CheckState.Unchecked;
                    formatBarItemInAxisLabels.Visible = visibleTickLabels;
                    formatBarItemInAxisTitle.Visible = visibleTitle;
                    if (visibleTickLabels) ((FormatBar)formatBarItemInAxisLabels.Control).Initialize(GetAxisTextProperty(), posInCategoryAxis ? LabelType.AxisCategory : LabelType.AxisValue);
                    if (visibleTitle) ((FormatBar)formatBarItemInAxisTitle.Control).Initialize(GetAxisTitleTextProperty(), LabelType.AxisTitle);
                    if (HasGridLines(axisType)) SetGridlinesItems(axisContextMenu);
                    axisContextMenu.Show(Cursor.Position.X, Cursor.Position.Y);
                }
                else if (!posInAxisLabel && !posInDragUnit && !WaterfallWizard.ppMouseClick) {
                    contextMenu.Show(Cursor.Position.X, Cursor.Position.Y);
                }
            }

            // Paths that reach the end repaint the overlay so the new selection and hit state are
            // drawn.
            overlay.Refresh();
        }
    }
}
