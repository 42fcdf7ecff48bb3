/*
 * Turns chart layout into hit-test zones for the waterfall overlay and maps the mouse position to
 * legend, label and axis-title positions. The Calculate methods store legend and axis-title zones
 * as slide-point rectangles in fields. The GetPossible methods and UpdateAxisTitleInPos read those
 * fields, convert each one through GetScreenRect with the active PowerPoint window, and test it
 * against Cursor.Position, so the zones must be calculated before any hit test. A chosen
 * axis-title zone is written to the waterfall XML, applied to the COM axis title and saved.
 * Drag-handle rectangles for totals and the value-axis unit come from column and axis geometry,
 * and each COM object fetched here is released after use.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using telteZo.Helpers;
using telteZo.Resources;
using Microsoft.Office.Interop.PowerPoint;
using Excel = Microsoft.Office.Interop.Excel;

namespace telteZo.Modules.WaterfallWizard
{
    public partial class WaterfallOverlay : Form
    {
        /// <summary>
        /// Static, so one resource manager bound to the wizard's resource type is shared by every
        /// overlay instance.
        /// </summary>
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.WaterfallWizard.WaterfallWizard));

        /// <summary>
        /// Splits the shape's border into twelve legend zones. Bands are cm wide on the left and
        /// right and cb high on top and bottom, and each band is cut into three equal parts that
        /// skip the corners. Example: shape Left 100, Top 50, Width 400, Height 200 gives cm 20, cb
        /// 10, mirw 120, mirh 60. The top zones then start at x 120, 240 and 360 and end at 480,
        /// and the left zones start at y 60, 120 and 180.
        /// </summary>
        public void CalculateLegendPossibleRects()
        {
            float cm = Waterfall.Shape.Width / 20;
            float cb = Waterfall.Shape.Height / 20;
            float mirw = (Waterfall.Shape.Width - cm * 2) / 3;
            float mirh = (Waterfall.Shape.Height - cb * 2) / 3;

            RectLegendTopLeft = new RectangleF(Waterfall.Shape.Left + cm, Waterfall.Shape.Top, mirw, cb);
            RectLegendTopCenter = new RectangleF(Waterfall.Shape.Left + cm + mirw, Waterfall.Shape.Top, mirw, cb);
            RectLegendTopRight = new RectangleF(Waterfall.Shape.Left + cm + mirw * 2, Waterfall.Shape.Top, mirw, cb);

            // The bottom row sits inside the shape's lower edge at Top + Height - cb, which is 240
            // in the example above.
            RectLegendBottomLeft = new RectangleF(Waterfall.Shape.Left + cm, Waterfall.Shape.Top + Waterfall.Shape.Height - cb, mirw, cb);
            RectLegendBottomCenter = new RectangleF(Waterfall.Shape.Left + cm + mirw, Waterfall.Shape.Top + Waterfall.Shape.Height - cb, mirw, cb);
            RectLegendBottomRight = new RectangleF(Waterfall.Shape.Left + cm + mirw * 2, Waterfall.Shape.Top + Waterfall.Shape.Height - cb, mirw, cb);

            RectLegendLeftTop = new RectangleF(Waterfall.Shape.Left, Waterfall.Shape.Top + cb, cm, mirh);
            RectLegendLeftCenter = new RectangleF(Waterfall.Shape.Left, Waterfall.Shape.Top + cb + mirh, cm, mirh);
            RectLegendLeftBottom = new RectangleF(Waterfall.Shape.Left, Waterfall.Shape.Top + cb + mirh * 2, cm, mirh);

            // The right column starts cm inside the right edge, at x 480 in the example, so the cm
            // by cb corner squares belong to no zone.
            RectLegendRightTop = new RectangleF(Waterfall.Shape.Left + Waterfall.Shape.Width - cm, Waterfall.Shape.Top + cb, cm, mirh);
            RectLegendRightCenter = new RectangleF(Waterfall.Shape.Left + Waterfall.Shape.Width - cm, Waterfall.Shape.Top + cb + mirh, cm, mirh);
            RectLegendRightBottom = new RectangleF(Waterfall.Shape.Left + Waterfall.Shape.Width - cm, Waterfall.Shape.Top + cb + mirh * 2, cm, mirh);
        }

        /// <summary>
        /// Builds the six axis-title zones for the title being moved: either a row of three Bottom
        /// zones along the axis or a column of three Left zones along it, depending on which axis
        /// and which chart type.
        /// </summary>
        public void CalculateAxisTitledPossibleRects()
        {
            // All six are reset to empty first. An empty rectangle converts to a zero-size screen
            // rectangle whose Contains is false, so zones not filled below never match.
            RectAxisTitleLeftTop = new RectangleF();
            RectAxisTitleLeftCenter = new RectangleF();
            RectAxisTitleLeftBottom = new RectangleF();
            RectAxisTitleBottomLeft = new RectangleF();
            RectAxisTitleBottomCenter = new RectangleF();
            RectAxisTitleBottomRight = new RectangleF();

            Axes axes = (Axes)telteZo.Modules.WaterfallWizard.Waterfall.pptCht.Axes(Type.Missing, XlAxisGroup.xlPrimary);

            Axis axis;
            // posInCategoryAxisTitle picks which primary axis supplies the span to divide.
            if (posInCategoryAxisTitle)
            {
                axis = (Axis)axes.Item(XlAxisType.xlCategory, XlAxisGroup.xlPrimary);
            }
            else
            {
                axis = (Axis)axes.Item(XlAxisType.xlValue, XlAxisGroup.xlPrimary);
            }

            // Axis Left and Top are relative to the chart, so adding the shape position puts
            // axisRect in the same slide coordinates as axisTitleRect.
            PointF shapeXY = this.Waterfall.GetShapePos();
            RectangleF axisRect = new RectangleF(
                (float)(axis.Left + shapeXY.X),
                (float)(axis.Top + shapeXY.Y),
                (float)axis.Width,
                (float)axis.Height
            );

            System.Runtime.InteropServices.Marshal.ReleaseComObject(axis);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(axes);

            // The title's current rectangle fixes the cross-axis coordinate: the bottom zones
            // reuse its top and height, and the side zones reuse its left and width.
            float left = this.axisTitleRect.Left;
            float top = this.axisTitleRect.Top;
            float width = this.axisTitleRect.Width;
            float height = this.axisTitleRect.Height;

            float w_3 = axisRect.Width / 3;
            float h_3 = axisRect.Height / 3;

            // && binds tighter than ||, so this reads as a category title on a column chart or a
            // value title on a bar chart. Both get the three Bottom zones across the axis width.
            // Example: axis width 300 gives w_3 100 and zones starting at axisRect.Left, +100 and
            // +200.
            if (posInCategoryAxisTitle && this.Waterfall.chartType == ChartType.Column || posInValueAxisTitle && this.Waterfall.chartType == ChartType.Bar)
            {
                RectAxisTitleBottomLeft = new RectangleF(axisRect.Left, top, w_3, height);
                RectAxisTitleBottomCenter = new RectangleF(axisRect.Left + w_3, top, w_3, height);
                RectAxisTitleBottomRight = new RectangleF(axisRect.Left + w_3 * 2, top, w_3, height);
            }

            // The mirrored pairing gets the three Left zones stacked along the axis height.
            if (posInValueAxisTitle && this.Waterfall.chartType == ChartType.Column || posInCategoryAxisTitle && this.Waterfall.chartType == ChartType.Bar)
            {
                RectAxisTitleLeftTop = new RectangleF(left, axisRect.Top, width, h_3);
                RectAxisTitleLeftCenter = new RectangleF(left, axisRect.Top + h_3, width, h_3);
                RectAxisTitleLeftBottom = new RectangleF(left, axisRect.Top + h_3 * 2, width, h_3);
            }
        }



        /// <summary>
        /// Returns the label zone under the mouse, checking Left, Right, Top, Bottom and then
        /// Center, so where zones overlap the earlier one wins. No means no zone matched. If a COM
        /// call throws, the exception is swallowed and default(TextPosition) is returned.
        /// </summary>
        private TextPosition GetPossibleLabelForPos()
        {
            DocumentWindow activeWnd = null;
            try
            {
                activeWnd = PowerPointHelpers.PptApp.ActiveWindow;

                System.Drawing.Point point = Cursor.Position;
                PointF localOffset = new PointF(0, 0);

                if (GetScreenRect(activeWnd, RectLeft, localOffset).Contains(point)) { return TextPosition.Left; }

                if (GetScreenRect(activeWnd, RectRight, localOffset).Contains(point)) { return TextPosition.Right; }

                if (GetScreenRect(activeWnd, RectTop, localOffset).Contains(point)) { return TextPosition.Top; }

                if (GetScreenRect(activeWnd, RectBottom, localOffset).Contains(point)) { return TextPosition.Bottom; }

                if (GetScreenRect(activeWnd, RectCenter, localOffset).Contains(point)) { return TextPosition.Center; }

                return TextPosition.No;
            }
            catch { }
            finally
            {
                // finally also runs on the early returns, so the window reference is released
                // whenever it was obtained.
                if (activeWnd != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(activeWnd); }
            }

            return default(TextPosition);
        }

        /// <summary>
        /// Runs the same cursor test over the twelve legend zones from
        /// CalculateLegendPossibleRects: left column, right column, top row, then bottom row. The
        /// middle zone of each side maps to the plain Left, Right, Top or Bottom value.
        /// </summary>
        private LegendPosition GetPossibleLegendForPos()
        {
            DocumentWindow activeWnd = null;
            LegendPosition legendPosition = LegendPosition.No;

            try
            {
                activeWnd = PowerPointHelpers.PptApp.ActiveWindow;

                System.Drawing.Point point = Cursor.Position;
                PointF shapeXY = this.Waterfall.GetShapePos();

                PointF localOffset = new PointF(0, 0);

                if (GetScreenRect(activeWnd, RectLegendLeftTop, localOffset).Contains(point))
                {
                    return LegendPosition.LeftTop;
                }
                if (GetScreenRect(activeWnd, RectLegendLeftCenter, localOffset).Contains(point))
                {
                    return LegendPosition.Left;
                }
                if (GetScreenRect(activeWnd, RectLegendLeftBottom, localOffset).Contains(point))
                {
                    return LegendPosition.LeftBottom;
                }
                if (GetScreenRect(activeWnd, RectLegendRightTop, localOffset).Contains(point))
                {
                    return LegendPosition.RightTop;
                }
                if (GetScreenRect(activeWnd, RectLegendRightCenter, localOffset).Contains(point))
                {
                    return LegendPosition.Right;
                }
                if (GetScreenRect(activeWnd, RectLegendRightBottom, localOffset).Contains(point))
                {
                    return LegendPosition.RightBottom;
                }
                if (GetScreenRect(activeWnd, RectLegendTopLeft, localOffset).Contains(point))
                {
                    return LegendPosition.TopLeft;
                }
                if (GetScreenRect(activeWnd, RectLegendTopCenter, localOffset).Contains(point))
                {
                    return LegendPosition.Top;
                }
                if (GetScreenRect(activeWnd, RectLegendTopRight, localOffset).Contains(point))
                {
                    return LegendPosition.TopRight;
                }
                if (GetScreenRect(activeWnd, RectLegendBottomLeft, localOffset).Contains(point))
                {
                    return LegendPosition.BottomLeft;
                }
                if (GetScreenRect(activeWnd, RectLegendBottomCenter, localOffset).Contains(point))
                {
                    return LegendPosition.Bottom;
                }
                if (GetScreenRect(activeWnd, RectLegendBottomRight, localOffset).Contains(point))
                {
                    return LegendPosition.BottomRight;
                }
                return LegendPosition.No;
            }
            catch
            {

            }
            finally
            {
                if (activeWnd != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(activeWnd); }
            }

            // Reached only after an exception, when legendPosition still holds No.
            return legendPosition;
        }

        /// <summary>
        /// Moves the selected axis title to the zone under the mouse. The zone equal to the current
        /// axisTitlePosition is skipped, so hovering over the current spot leaves
        /// updatedAxisTitlePosition at No and nothing moves. Otherwise the first matching zone in
        /// the else-if chain wins.
        /// </summary>
        private void UpdateAxisTitleInPos()
        {
            Axes axes = null;
            Axis axis = null;
            DocumentWindow activeWnd = null;
            AxisTitlePosition updatedAxisTitlePosition = AxisTitlePosition.No;
            try
            {
                activeWnd = PowerPointHelpers.PptApp.ActiveWindow;

                System.Drawing.Point point = Cursor.Position;

                if (this.axisTitlePosition != AxisTitlePosition.LeftTop && GetScreenRect(activeWnd, RectAxisTitleLeftTop, new PointF(0, 0)).Contains(point))
                {
                    updatedAxisTitlePosition = AxisTitlePosition.LeftTop;
                }
                else if (this.axisTitlePosition != AxisTitlePosition.Left && GetScreenRect(activeWnd, RectAxisTitleLeftCenter, new PointF(0, 0)).Contains(point))
                {
                    updatedAxisTitlePosition = AxisTitlePosition.Left;
                }
                else if (this.axisTitlePosition != AxisTitlePosition.LeftBottom && GetScreenRect(activeWnd, RectAxisTitleLeftBottom, new PointF(0, 0)).Contains(point))
                {
                    updatedAxisTitlePosition = AxisTitlePosition.LeftBottom;
                }
                else if (this.axisTitlePosition != AxisTitlePosition.BottomLeft && GetScreenRect(activeWnd, RectAxisTitleBottomLeft, new PointF(0, 0)).Contains(point))
                {
                    updatedAxisTitlePosition = AxisTitlePosition.BottomLeft;
                }
                else if (this.axisTitlePosition != AxisTitlePosition.Bottom && GetScreenRect(activeWnd, RectAxisTitleBottomCenter, new PointF(0, 0)).Contains(point))
                {
                    updatedAxisTitlePosition = AxisTitlePosition.Bottom;
                }
                else if (this.axisTitlePosition != AxisTitlePosition.BottomRight && GetScreenRect(activeWnd, RectAxisTitleBottomRight, new PointF(0, 0)).Contains(point))
                {
                    updatedAxisTitlePosition = AxisTitlePosition.BottomRight;
                }

                // Only a real change touches the chart and the XML.
                if (updatedAxisTitlePosition != AxisTitlePosition.No)
                {
                    axes = (Axes)telteZo.Modules.WaterfallWizard.Waterfall.pptCht.Axes(Type.Missing, XlAxisGroup.xlPrimary);

                    if (posInCategoryAxisTitle)
                    {
                        axis = (Axis)axes.Item(XlAxisType.xlCategory, XlAxisGroup.xlPrimary);
                    }
                    else
                    {
                        axis = (Axis)axes.Item(XlAxisType.xlValue, XlAxisGroup.xlPrimary);
                    }

                    // The new position is stored as its integer enum value on each axis node whose
                    // type attribute matches the axis being edited, so it persists with the
                    // waterfall data.
                    System.Xml.XmlElement axesNode = (System.Xml.XmlElement)telteZo.Modules.WaterfallWizard.Waterfall.XmlDocument.SelectSingleNode("/rendavo/waterfall/axes");
                    System.Xml.XmlNodeList axisNodeList = axesNode.SelectNodes("axis");
                    foreach (System.Xml.XmlElement axisNode in axisNodeList)
                    {
                        AxisType axisType = (AxisType)FileHelpers.ParseInt(axisNode.GetAttribute("type"));
                        if (axisType == AxisType.Category && posInCategoryAxisTitle || axisType == AxisType.Values && posInValueAxisTitle)
                        {
                            axisNode.SetAttribute("titlePosition", ((int)updatedAxisTitlePosition).ToString());
                        }
                    }

                    // Calls the overload below to move the COM axis title itself.
                    UpdateAxisTitleInPos(axis, updatedAxisTitlePosition);
                }

                // Save runs whenever no exception was thrown, including when nothing changed.
                this.Waterfall.Save();

                // The return still passes through finally, which releases the window, axis and
                // axes.
                return;
            }
            catch
            {

            }
            finally
            {
                if (activeWnd != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(activeWnd); }
                if (axis != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(axis); }
                if (axes != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(axes); }
            }
        }

        /// <summary>
        /// Moves the title along one direction only: the Left zones set Top, and the Bottom zones
        /// set Left. Each target is shifted back by offsetAxisPosition, which is Zoom(4). Example:
        /// axis Top 50, Height 200, title Height 80 and offset 4 give Top 46 for LeftTop, 106 for
        /// Left and 166 for LeftBottom.
        /// </summary>
        private void UpdateAxisTitleInPos(Axis axis, AxisTitlePosition axisTitlePosition)
        {
            int offsetAxisPosition = WaterfallHelpers.Zoom(4);
            AxisTitle axisTitle = axis.AxisTitle;
            if (axisTitlePosition == AxisTitlePosition.LeftTop)
            {
                axisTitle.Top = axis.Top - offsetAxisPosition;
            }
            else if (axisTitlePosition == AxisTitlePosition.Left)
            {
                axisTitle.Top = axis.Top + axis.Height / 2 - axisTitle.Height / 2 - offsetAxisPosition;
            }
            else if (axisTitlePosition == AxisTitlePosition.LeftBottom)
            {
                axisTitle.Top = axis.Top + axis.Height - axisTitle.Height - offsetAxisPosition;
            }
            else if (axisTitlePosition == AxisTitlePosition.BottomLeft)
            {
                axisTitle.Left = axis.Left - offsetAxisPosition;
            }
            else if (axisTitlePosition == AxisTitlePosition.Bottom)
            {
                axisTitle.Left = axis.Left + axis.Width / 2 - axisTitle.Width / 2 - offsetAxisPosition;
            }
            else if (axisTitlePosition == AxisTitlePosition.BottomRight)
            {
                axisTitle.Left = axis.Left + axis.Width - axisTitle.Width - offsetAxisPosition;
            }

            // The AxisTitle reference was fetched here, so it is released here; the caller
            // releases the axis.
            if (axisTitle != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(axisTitle); }
        }

        /// <summary>
        /// Converts a slide-point rectangle to screen pixels through the window. Each edge is
        /// converted separately, so the window's zoom and scroll apply to position and size alike.
        /// Width and height are the differences between the converted edges. The optional offset
        /// shifts the rectangle before conversion and defaults to (0, 0).
        /// </summary>
        public static Rectangle GetScreenRect(DocumentWindow wnd, RectangleF rect, PointF offset = new PointF())
        {
            int left = wnd.PointsToScreenPixelsX(rect.Left + offset.X);
            int right = wnd.PointsToScreenPixelsX(rect.Right + offset.X);
            int top = wnd.PointsToScreenPixelsY(rect.Top + offset.Y);
            int bottom = wnd.PointsToScreenPixelsY(rect.Bottom + offset.Y);

            int width = right - left;
            int height = bottom - top;

            return new Rectangle(left, top, width, height);
        }

        /// <summary>
        /// A legend selection is recorded as a non-empty selectedLegendRect, and zero width means
        /// nothing is selected.
        /// </summary>
        private bool IsLegendSelected()
        {
            return selectedLegendRect.Width > 0;
        }

        /// <summary>
        /// Drops the COM reference to the label edited in the text form. Setting the field to null
        /// makes a repeat call do nothing.
        /// </summary>
        public void OnCloseSetTextForm()
        {
            if (selectedLabel != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(selectedLabel);
                selectedLabel = null;
            }
        }

        /// <summary>
        /// The edit-data button is a Zoom(20) pixel square at the overlay's top-left corner. It
        /// moves one button size right or down when LeftInBorders or TopInBorders is set. The
        /// bounds are inclusive on both sides. Example: overlay Left 500 with LeftInBorders and
        /// size 20 gives x from 520 to 540.
        /// </summary>
        private bool MouseIsOverEditDataButton()
        {
            int sizeOfButton = WaterfallHelpers.Zoom(20);
            int offsetX = overlay.LeftInBorders ? sizeOfButton : 0;
            int offsetY = overlay.TopInBorders ? sizeOfButton : 0;
            int left = this.overlay.Left + offsetX;
            int top = this.overlay.Top + offsetY;

            int right = left + sizeOfButton;
            int bottom = top + sizeOfButton;

            return (Cursor.Position.X >= left && Cursor.Position.X <= right && Cursor.Position.Y >= top && Cursor.Position.Y <= bottom);
        }

        /// <summary>
        /// Repaints only when the hover state flips, not on every mouse move, then records the new
        /// state for the next comparison.
        /// </summary>
        private void SettingsButtonMouseMove()
        {
            bool lastValue = MouseIsOverEditDataButton();
            if (editDataButtonIsOver != lastValue)
            {
                overlay.Refresh();
            }
            editDataButtonIsOver = lastValue;
        }

        public void OverlayRefresh()
        {
            overlay.Refresh();
        }

        /// <summary>
        /// Returns drag handles for the two total columns joined by the selected difference arrow,
        /// keyed by column index. The arrow's extension is split on '_': a cagr_ extension carries
        /// the indices in parts 1 and 2, and any other extension in parts 0 and 1. So 4_9 gives 4
        /// and 9, and cagr_2_5 gives 2 and 5. An empty name returns an empty dictionary. The two
        /// indices must differ, because Dictionary.Add throws on a repeated key.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, RectangleF> GetTotalDragRects(string selectedDiffArrowName)
        {
            System.Collections.Generic.Dictionary<int, RectangleF> dragRects = new System.Collections.Generic.Dictionary<int, RectangleF>();
            if (selectedDiffArrowName.Length > 0)
            {
                string ext = Waterfall.GetExt(selectedDiffArrowName);
                string[] pairs = ext.Split('_');
                int iStart = int.Parse(ext.Contains("cagr_") ? pairs[1] : pairs[0]);
                int iEnd = int.Parse(ext.Contains("cagr_") ? pairs[2] : pairs[1]);

                RectangleF RectTotStart = GetTotalDragRect(iStart);
                dragRects.Add(iStart, RectTotStart);

                RectangleF RectTotEnd = GetTotalDragRect(iEnd);
                dragRects.Add(iEnd, RectTotEnd);
            }
            return dragRects;
        }

        /// <summary>
        /// Builds a small square handle at the Up coordinate of column j, in slide points. sz2 is
        /// Zoom(20) divided by 4 in integer arithmetic before it becomes a float, so a zoomed size
        /// of 22 gives 5.
        /// </summary>
        private RectangleF GetTotalDragRect(int j)
        {
            RectangleF rect = new RectangleF();

            float sz2 = WaterfallHelpers.Zoom(20) / 4;

            PointF pShape = Waterfall.GetShapePos();

            RectangleF colRect = Waterfall.GetColumnRect(j);
            System.Collections.Generic.Dictionary<int, ColLocation> colsLocation = Waterfall.GetColumnsLocation();

            float iLeft = colRect.Left + colRect.Width / 2;
            float iTop = 0;
            // pos is the Up value of column j along the value direction. The dictionary indexer
            // throws KeyNotFoundException when j has no entry.
            float pos = colsLocation[j].Up;

            if (Waterfall.chartType == ChartType.Column)
            {
                iLeft = colRect.Left + colRect.Width / 2;
            }
            else if (Waterfall.chartType == ChartType.Bar)
            {
                iTop = colRect.Top + colRect.Height / 2;
            }

            // On a column chart the square is centred on the column's middle and its bottom edge
            // lies at pos. On a bar chart it starts at pos and is centred on the bar's middle.
            // Adding the shape position turns chart coordinates into slide coordinates.
            if (Waterfall.chartType == ChartType.Column)
            {
                rect = new RectangleF(iLeft - sz2 / 2 + pShape.X, pos - sz2 + pShape.Y, sz2, sz2);
            }
            else
            {
                rect = new RectangleF(pos + pShape.X, iTop - sz2 / 2 + pShape.Y, sz2, sz2);
            }

            return rect;
        }

        /// <summary>
        /// Builds a square the same size as the total handles, centred on GetDragUnitPoint after
        /// shifting by the shape position. Here sz2 / 2 is integer division, so a size of 5 offsets
        /// by 2 and the square sits slightly off centre.
        /// </summary>
        private RectangleF ValuesAxisDragUnitRect()
        {
            int sz2 = WaterfallHelpers.Zoom(20) / 4;
            PointF pShape = Waterfall.GetShapePos();

            PointF unitPoint = GetDragUnitPoint();

            return new RectangleF(unitPoint.X + pShape.X - sz2 / 2, unitPoint.Y + pShape.Y - sz2 / 2, sz2, sz2);
        }

        /// <summary>
        /// Places the value-axis unit handle beside the axis, moved along the value direction from
        /// GetAxisTop by GetMsht times the axis MajorUnit. Example: axisTop 300, GetMsht 2 and
        /// MajorUnit 50 give y 200 on a column chart.
        /// </summary>
        private PointF GetDragUnitPoint()
        {
            float x = 0;
            float y = 0;
            float max = Waterfall.GetMsht();
            float axisTop = Waterfall.GetAxisTop();

            Axes axes = (Axes)telteZo.Modules.WaterfallWizard.Waterfall.pptCht.Axes(Type.Missing, XlAxisGroup.xlPrimary);
            Axis valueAxis = (Axis)axes.Item(XlAxisType.xlValue, XlAxisGroup.xlPrimary);

            double majorUnit = valueAxis.MajorUnit;

            System.Runtime.InteropServices.Marshal.ReleaseComObject(valueAxis);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(axes);

            PointF pShape = Waterfall.GetShapePos();
            int offset = WaterfallHelpers.Zoom(4);

            if (Waterfall.chartType == ChartType.Column)
            {
                // axisRect is in slide points, so the shape position is subtracted to get chart
                // coordinates, which the caller adds back. offset pushes the handle just left of
                // the axis.
                x = axisRect.Left - pShape.X - offset;
                y = axisTop - (float)(max * majorUnit);
            }
            else if (Waterfall.chartType == ChartType.Bar)
            {
                // On a bar chart the product is added to x instead, and the handle sits offset
                // below the axis.
                x = axisTop + (float)(max * majorUnit);
                y = axisRect.Top + axisRect.Height - pShape.Y + offset;
            }

            return new PointF(x, y);
        }

        /// <summary>
        /// While a legend is selected, WM_SETCURSOR is answered by setting currentCursor and
        /// returning 1, which tells Windows the cursor was handled. Skipping base.WndProc stops the
        /// default handler from resetting it. Every other message goes to the base class.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_SETCURSOR && selectedLegendRect.Width > 0)
            {
                SetCursor(currentCursor.Handle);

                m.Result = new IntPtr(1);
                return;
            }

            base.WndProc(ref m);
        }
    }
}
