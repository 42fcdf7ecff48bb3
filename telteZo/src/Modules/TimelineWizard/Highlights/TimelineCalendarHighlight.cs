/*
 * Outlines a timeline's calendar column on the overlay and, while one of its edges is dragged,
 * draws a small date tooltip next to it. CalculatePolygon converts the calendar's bounds from
 * slide points to screen pixels through the active PowerPoint window, then to overlay client
 * coordinates. It stores the result as a closed five-point rectangle in Polygon for the base
 * OnPaint to outline. DrawTooltip repeats the same conversion to place a two-line box showing the
 * date range, the day count and a signed day difference. Both methods fetch the active window on
 * each call and release that COM object in finally.
 */
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Resources;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace telteZo.Modules.TimelineWizard.Highlights
{
    public class TimelineCalendarHighlight : TimelineHighlight
    {
        /// <summary>
        /// Shared by all instances and used only to look up the localized "Days" word in the
        /// tooltip.
        /// </summary>
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.TimelineWizard.TimelineWizard));

        public TimelineObject Obj => Object;
        /// <summary>
        /// Null when the wrapped object is not a TimelineCalendar, which makes DrawTooltip return
        /// early.
        /// </summary>
        public TimelineCalendar Calendar => Object as TimelineCalendar;

        public TimelineCalendarHighlight(TimelineCalendar calendar) : base(calendar) { }

        public override void CalculatePolygon(TimelineFormOverlay overlay)
        {
            if (Obj == null)
                return;

            Microsoft.Office.Interop.PowerPoint.DocumentWindow dw = null;

            // Any exception in this block is swallowed, so Polygon keeps its previous value (null
            // on the first call) and the base class then skips the outline.
            try
            {
                dw = PowerPointHelpers.PptApp.ActiveWindow;

                var calendar = Obj as TimelineCalendar;

                var left = dw.PointsToScreenPixelsX(calendar.Left);
                // The width comes from the timeline's CalendarColumn rather than from the calendar
                // itself, and the vertical span starts at the timeline's top rather than the
                // calendar's.
                var right = dw.PointsToScreenPixelsX(calendar.Left + calendar.Timeline.CalendarColumn.Width);

                var top = dw.PointsToScreenPixelsY(calendar.Timeline.Top);
                var bottom = dw.PointsToScreenPixelsY(calendar.Timeline.Top + calendar.Height);

                var rect = new Rectangle(left, top, right - left, bottom - top);
                rect = overlay.RectangleToClient(rect);

                // The fifth point repeats the first so that DrawPoligonDash in the base class sees
                // a closed shape and uses DrawPolygon rather than DrawCurve.
                Polygon = new Point[5];

                Polygon[0] = new Point(rect.Left, rect.Top);
                Polygon[1] = new Point(rect.Right, rect.Top);
                Polygon[2] = new Point(rect.Right, rect.Bottom);
                Polygon[3] = new Point(rect.Left, rect.Bottom);
                Polygon[4] = new Point(rect.Left, rect.Top);
            }
            catch
            { }
            finally
            {
                // Runs whether or not the conversion threw, so the window reference is released on
                // every path.
                if (dw != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(dw);
            }
        }

        public override void DrawTooltip(TimelineFormOverlay overlay, PaintEventArgs e)
        {
            if (Calendar == null)
                return;

            // A tooltip is drawn only during a move whose DragType is Left or Right; any other
            // drag type draws nothing.
            if (!Calendar.IsMove)
                return;

            if (Calendar.DragType != DragType.Left && Calendar.DragType != DragType.Right)
                return;

            Microsoft.Office.Interop.PowerPoint.DocumentWindow dw = null;

            try
            {
                dw = PowerPointHelpers.PptApp.ActiveWindow;

                using (Pen p = new Pen(Color.Gray))
                using (Brush bb = new SolidBrush(Color.Gray))
                using (Brush wb = new SolidBrush(Color.White))
                using (Font f = new Font("Tahoma", 8, FontStyle.Regular))
                {
                    var left = dw.PointsToScreenPixelsX(Calendar.Left);
                    var right = dw.PointsToScreenPixelsX(Calendar.Left + Calendar.Timeline.CalendarColumn.Width);

                    var top = dw.PointsToScreenPixelsY(Calendar.Timeline.Top);
                    var bottom = dw.PointsToScreenPixelsY(Calendar.Timeline.Top + Calendar.Height);

                    var rect = new Rectangle(left, top, right - left, bottom - top);
                    rect = overlay.RectangleToClient(rect);

                    var start = Calendar.Start.ToString(Calendar.Timeline.Settings.CultureInfo.DateTimeFormat.ShortDatePattern, Calendar.Timeline.Settings.CultureInfo);
                    var end = Calendar.End.ToString(Calendar.Timeline.Settings.CultureInfo.DateTimeFormat.ShortDatePattern, Calendar.Timeline.Settings.CultureInfo);

                    var rtl = Calendar.Timeline.Settings.Rtl;

                    // In right-to-left layouts the end date comes first, for example "10/03/2024 -
                    // 01/03/2024" instead of start-first.
                    var tooltip = !rtl ? start + " - " + end : end + " - " + start;

                    // The cast truncates toward zero: a Start of 1 March 00:00 and an End of 10
                    // March 12:00 give 9.5 days, shown as 9.
                    var days = (int)(Calendar.End - Calendar.Start).TotalDays;

                    var size = TextRenderer.MeasureText(tooltip, f);

                    var height = size.Height * 2;
                    // The box is two text lines tall and adds half a line height of horizontal
                    // padding, a quarter on each side. For example, text measuring 120x14 gives a
                    // 127x28 box, with the text starting at x+3 (14/4 in integer division).
                    var width = size.Width + size.Height / 2;

                    // A Left drag pins the box to the calendar's left edge, while a Right drag
                    // aligns the box's right edge with the calendar's right edge.
                    var x = Calendar.DragType == DragType.Left ? rect.Left : rect.Left + rect.Width - width;
                    var y = rect.Top;

                    e.Graphics.FillRectangle(wb, x, y, width, height);
                    e.Graphics.DrawRectangle(p, x, y, width, height);

                    e.Graphics.DrawString(tooltip, f, bb, x + size.Height / 4, y);

                    // Dragging the left edge in LTR or the right edge in RTL uses the negated
                    // GetDays from StartEnter to Start; every other case uses GetDays from
                    // EndEnter to End.
                    var diff = (Calendar.DragType == DragType.Left && !rtl) || (Calendar.DragType == DragType.Right && rtl) ? -TimelineHelpers.GetDays(Calendar.StartEnter, Calendar.Start, Calendar.Timeline.Settings) : TimelineHelpers.GetDays(Calendar.EndEnter, Calendar.End, Calendar.Timeline.Settings);

                    // Only positive values get an explicit "+"; negative values carry their own
                    // minus sign from ToString, and zero is shown as "(0)".
                    var mod = diff > 0 ? "+" : "";
                    var days_label = " " + resources.GetString("Days");

                    // With days 9 and diff 2 this gives "9 <Days text> (+2)".
                    var tooltip_diff = days.ToString() + days_label + " (" + mod + diff.ToString() + ")";

                    var xx = x + size.Height / 4;

                    // For a Right drag the second line is right-aligned inside the box, keeping
                    // the same quarter-line-height margin.
                    if (Calendar.DragType == DragType.Right)
                    {
                        var size_diff = TextRenderer.MeasureText(tooltip_diff, f);
                        xx = x + width - size_diff.Width - size.Height / 4;
                    }

                    e.Graphics.DrawString(tooltip_diff, f, bb, xx, y + size.Height);
                }
            }
            catch
            { }
            finally
            {
                // Releases the window even when drawing threw; such exceptions are swallowed and
                // leave the tooltip partly drawn or absent.
                if (dw != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(dw);
            }
        }
    }
}
