/*
 * Draws the on-screen tooltip shown while a timeline object is dragged, and builds the outline
 * polygon for a brace shape. DrawTooltip converts the dragged shape and the calendar column from
 * PowerPoint points to overlay client pixels. It formats the start and end dates with the
 * timeline's culture and works out the span, the change in days and the working days. It then
 * paints a white box of two or three centred lines just above the shape, kept inside the calendar
 * column. GetBracePolygon turns a brace's client rectangle into a seven-point outline with the tip
 * at the brace centre, or a four-point outline with the tip at one end.
 */
#region Using Directives

using System;
using System.Text;
using Microsoft.Office.Interop.PowerPoint;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Windows.Forms;
using System.Linq;
using telteZo.Resources.Modules.TimelineWizard;
using telteZo.Resources;

using telteZo.Helpers;
using System.Runtime.InteropServices;

#endregion

namespace telteZo.Modules.TimelineWizard.Highlights
{
    public class TimelineHighlightHelpers
    {
        #region Static Fields
        /// <summary>
        /// Looked up with DayOfWeek names and with "Days" and "Working", so the day names and units
        /// in the tooltip come from resources rather than from the timeline culture.
        /// </summary>
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.TimelineWizard.TimelineWizard));
        #endregion


        #region Public Methods
        /// <summary>
        /// Paints nothing unless the object is visible, has a shape or an indicator, is being
        /// moved, and is not the source object. The active PowerPoint window is used for every
        /// point-to-pixel conversion and is released in finally, whether drawing finished or threw.
        /// Any exception during measuring or drawing is caught, so the tooltip is simply left out
        /// for this paint pass.
        /// </summary>
        public static void DrawTooltip(TimelineFormOverlay overlay, PaintEventArgs e, TimelineDynamicObject dynObj)
        {
            if (dynObj == null || !dynObj.Visible)
                return;

            // Falls back to the indicator when there is no main shape, so objects drawn only as an
            // indicator still get an anchor rectangle for the tooltip.
            Shape shape = dynObj.Shape != null ? dynObj.Shape : dynObj.Indicator;

            if (shape == null)
                return;

            // Only the dragged object shows the tooltip; source objects and objects not being
            // moved return here.
            if (!dynObj.IsMove || dynObj.IsSrc)
                return;

            DocumentWindow wnd = null;
            try
            {
                wnd = PowerPointHelpers.PptApp.ActiveWindow;

                using (Pen borderColor = new Pen(Color.Gray))
                using (Brush textColor = new SolidBrush(Color.Gray))
                using (Brush backColor = new SolidBrush(Color.White))
                using (System.Drawing.Font font = new System.Drawing.Font("Tahoma", 8, FontStyle.Regular))
                {

                    // GetShapeRect yields screen pixels; RectangleToClient maps them into the
                    // overlay's client space so they match e.Graphics coordinates.
                    Rectangle rect = PowerPointHelpers.GetShapeRect(wnd, shape);
                    rect = overlay.RectangleToClient(rect);

                    TimelineColumn column = dynObj.Timeline.CalendarColumn;

                    // The bound rectangle spans the calendar column horizontally and runs from the
                    // timeline top to the last row's bottom. Only its Left and Right are used
                    // below, to keep the box within the column. With no rows, Rows.Last() throws
                    // and the catch below ends the call.
                    int left = wnd.PointsToScreenPixelsX(column.Left);
                    int right = wnd.PointsToScreenPixelsX(column.Left + column.Width);

                    int top = wnd.PointsToScreenPixelsY(column.Timeline.Top);
                    int bottom = wnd.PointsToScreenPixelsY(column.Timeline.Rows.Last().Bottom);

                    Rectangle boundRect = new Rectangle(left, top, right - left, bottom - top);
                    boundRect = overlay.RectangleToClient(boundRect);


                    DayOfWeek sd = dynObj.Start.DayOfWeek;
                    DayOfWeek ed = dynObj.End.DayOfWeek;
                    // Each date reads as "<resource day name>, <short date>", using the timeline
                    // settings' culture and its short date pattern, not the UI culture.
                    string t1 = resources.GetString(sd.ToString()) + ", " + dynObj.Start.ToString(dynObj.Timeline.Settings.CultureInfo.DateTimeFormat.ShortDatePattern, dynObj.Timeline.Settings.CultureInfo);
                    string t2 = resources.GetString(ed.ToString()) + ", " + dynObj.End.ToString(dynObj.Timeline.Settings.CultureInfo.DateTimeFormat.ShortDatePattern, dynObj.Timeline.Settings.CultureInfo);

                    bool rtl = dynObj.Timeline.Settings.Rtl;

                    // Equal start and end show a single date. Otherwise the text is "start - end",
                    // or "end - start" when the timeline is right-to-left.
                    string textDate = dynObj.End == dynObj.Start ? t1 : !rtl ? t1 + " - " + t2 : t2 + " - " + t1;

                    // Inclusive day count: start equal to end gives 1, and Monday through
                    // Wednesday gives 3. Any fractional part of TotalDays is truncated by the int
                    // cast.
                    int days = (int)(dynObj.End - dynObj.Start).TotalDays + 1;

                    string movedDays;
                    string workingDays = "";
                    string daysSuffix = " " + resources.GetString("Days");
                    string workingSuffix = " " + resources.GetString("Working");
                    // A whole move is measured on the start date against StartEnter, where the
                    // drag began. A non-milestone shows the span with a signed change, e.g. a
                    // 5-day bar shifted by 3 gives "5 Days (+3)". A negative change keeps the
                    // minus sign from ToString, e.g. "5 Days (-2)".
                    if (dynObj.DragType == DragType.Move)
                    {
                        int changeDays = TimelineHelpers.GetDays(dynObj.StartEnter, dynObj.Start, dynObj.Timeline.Settings);
                        if (!dynObj.Milestone)
                        {
                            string sign = changeDays > 0 ? "+" : "";
                            movedDays = days.ToString() + daysSuffix + " (" + sign + changeDays.ToString() + ")";
                            workingDays = TimelineHelpers.WorkingDays(dynObj.Start, dynObj.End, dynObj.Timeline.Settings).ToString() + workingSuffix;
                        }
                        else
                        {
                            // Milestones show only the shift, with an explicit sign, e.g. "(+3
                            // Days)", "(-2 Days)" or "(0 Days)". workingDays stays empty, so only
                            // two lines are drawn.
                            if (changeDays > 0)
                                movedDays = "(+" + changeDays.ToString() + daysSuffix + ")";
                            else if (changeDays < 0)
                                movedDays = "(-" + Math.Abs(changeDays).ToString() + daysSuffix + ")";
                            else
                                movedDays = "(0" + daysSuffix + ")";
                        }
                    }
                    else
                    {
                        // For a resize, the start-side handle is the left one in left-to-right
                        // layout and the right one in right-to-left layout. Its change is GetDays
                        // from StartEnter to Start, negated. Any other drag type measures the end
                        // date against EndEnter and uses the result unchanged.
                        int changeDays = dynObj.DragType == DragType.Left && !rtl || dynObj.DragType == DragType.Right & rtl ? -TimelineHelpers.GetDays(dynObj.StartEnter, dynObj.Start, dynObj.Timeline.Settings) :
                            TimelineHelpers.GetDays(dynObj.EndEnter, dynObj.End, dynObj.Timeline.Settings);

                        string sign = changeDays > 0 ? "+" : "";
                        movedDays = days.ToString() + daysSuffix + " (" + sign + changeDays.ToString() + ")";
                        workingDays = TimelineHelpers.WorkingDays(dynObj.Start, dynObj.End, dynObj.Timeline.Settings).ToString() + workingSuffix;
                    }


                    // Sizes are measured with GenericTypographic and a 10000 px layout width, so
                    // the text is effectively unwrapped. The DrawString calls below use the same
                    // format, so measured and drawn sizes match.
                    SizeF movedDaysSize = e.Graphics.MeasureString(movedDays, font, 10000, StringFormat.GenericTypographic);
                    SizeF workingDaysSize = e.Graphics.MeasureString(workingDays, font, 10000, StringFormat.GenericTypographic);
                    SizeF dateSize = e.Graphics.MeasureString(textDate, font, 10000, StringFormat.GenericTypographic);
                    int centerX = rect.Left + (rect.Right - rect.Left) / 2;


                    // The box height is one date-line height per text line plus half a line of
                    // padding; with a 13 px line and three lines it is 13*3 + 6.5 = 45.5. The
                    // width is the widest line plus one line height as side margin.
                    int count = !String.IsNullOrEmpty(workingDays) ? 3 : 2;
                    float heightDayDate = dateSize.Height * count + dateSize.Height / 2;
                    float maxWidth = Math.Max(movedDaysSize.Width, workingDaysSize.Width);
                    float width = Math.Max(dateSize.Width, maxWidth) + dateSize.Height;


                    // The box first centres on the shape. If it crosses the column's left edge it
                    // is pinned there, and then if it crosses the right edge it is pinned to that
                    // edge. Because the right check runs last, a box wider than the column ends up
                    // aligned to the right edge. centerX is recomputed each time so the text stays
                    // centred in the moved box.
                    float left2 = centerX - width / 2f;
                    if (left2 < boundRect.Left)
                    {
                        left2 = boundRect.Left;
                        centerX = (int)(left2 + width / 2f);
                    }
                    if (left2 + width > boundRect.Right)
                    {
                        left2 = boundRect.Right - width;
                        centerX = (int)(left2 + width / 2f);
                    }

                    // The box is placed above the shape and drawn starting a quarter line above
                    // the first text row. This splits the half-line padding into a quarter above
                    // the text and a quarter below it.
                    float top2 = rect.Top - heightDayDate - 3f;
                    e.Graphics.FillRectangle(backColor, left2, top2 - dateSize.Height / 4f, width, heightDayDate);
                    e.Graphics.DrawRectangle(borderColor, left2, top2 - dateSize.Height / 4f, width, heightDayDate);

                    float off = centerX - dateSize.Width / 2f;
                    e.Graphics.DrawString(textDate, font, textColor, off, top2, StringFormat.GenericTypographic);

                    // Each line is centred on centerX, and the rows are spaced one date-line
                    // height apart.
                    off = centerX - movedDaysSize.Width / 2f;
                    e.Graphics.DrawString(movedDays, font, textColor, off, top2 + dateSize.Height, StringFormat.GenericTypographic);
                    if (!String.IsNullOrEmpty(workingDays))
                    {
                        off = centerX - workingDaysSize.Width / 2f;
                        e.Graphics.DrawString(workingDays, font, textColor, off, top2 + dateSize.Height * 2, StringFormat.GenericTypographic);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Releases the COM reference to the window obtained above, including when an
                // exception was swallowed.
                if (wnd != null)
                    Marshal.ReleaseComObject(wnd);
            }
        }


        /// <summary>
        /// The top 60% of the rectangle's height is the bar, and the remaining part (h2) is both
        /// the tip's height and its half-width. GetBraceCenter returns po, the tip position as a
        /// fraction of the width; for left 0, width 100 and po 0.5 the tip sits at x = 50. Points
        /// are in the same client coordinates as rect.
        /// </summary>
        public static Point[] GetBracePolygon(TimelineDynamicObject obj, Rectangle rect)
        {
            int left = rect.Left;
            int top = rect.Top;
            int right = rect.Right;
            int bottom = rect.Bottom;

            int h = rect.Height;
            int w = rect.Width;

            Point[] shape;
            float po = TimelineHelpers.GetBraceCenter(obj, obj.Shape.Left, obj.Shape.Width);
            float pd = 0.6f;

            int h1 = (int)(h * pd);
            int h2 = (int)(h * (1 - pd));
            // A tip whose half-width would reach half the brace width collapses to zero width,
            // leaving a single vertical stroke down to the bottom.
            if (h2 >= w / 2)
                h2 = 0;
            int x = (int)(left + w * po);
            int y = top + h1;

            // The end-tip outline is used when po is not positive, or when a break flag is set and
            // the centred tip would cross that edge of the rectangle.
            bool ox = po <= 0f;
            if (obj.EndBreak)
                if (x + h2 > right)
                    ox = true;

            if (obj.StartBreak)
                if (x - h2 < left)
                    ox = true;


            // Seven-point outline: it runs down the left side to the bar, along to the tip, down
            // to the tip point at the bottom, back up, along to the right, and up to the top-right
            // corner.
            if (!ox)
            {
                shape = new Point[7];
                shape[0] = new Point(left, top);
                shape[1] = new Point(left, y);
                shape[2] = new Point(x - h2, y);
                shape[3] = new Point(x, bottom);
                shape[4] = new Point(x + h2, y);
                shape[5] = new Point(right, y);
                shape[6] = new Point(right, top);
            }

            else if (obj.LeftBreak && po != -2)
            {
                shape = new Point[4];
                shape[0] = new Point(left + h2, bottom);
                shape[1] = new Point(left, y);
                shape[2] = new Point(right, y);
                shape[3] = new Point(right, top);
            }
            else
            {
                shape = new Point[4];
                shape[0] = new Point(left, top);
                shape[1] = new Point(left, y);
                shape[2] = new Point(right, y);
                shape[3] = new Point(right - h2, bottom);
            }
            return shape;
        }

        #endregion
    }
}
