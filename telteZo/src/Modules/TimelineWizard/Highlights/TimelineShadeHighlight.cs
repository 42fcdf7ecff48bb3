/*
 * Highlights a shade by computing the rectangle the overlay outlines around it, and hands tooltip
 * drawing to TimelineHighlightHelpers. For a placed shade, the rectangle spans the shape's width
 * and every timeline row from top to bottom. For the source shade, it comes from the start and end
 * positions, clamped to the calendar column. Points are converted to screen pixels through the
 * active PowerPoint window, then to overlay client coordinates, and stored in Polygon as a closed
 * five-point outline.
 */
#region Using Directives

using System;
using Microsoft.Office.Interop.PowerPoint;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using telteZo.Helpers;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Linq;

#endregion

namespace telteZo.Modules.TimelineWizard.Highlights
{
    public class TimelineShadeHighlight : TimelineHighlight
    {
        #region Public Properties
        public TimelineObject Obj { get { return Object; } }
        #endregion

        #region Construction
        public TimelineShadeHighlight(TimelineShade shade) : base(shade)
        {
        }
        #endregion

        #region Public Methods
        public override void DrawTooltip(TimelineFormOverlay overlay, PaintEventArgs e)
        {
            // The cast throws InvalidCastException if Object is not a TimelineDynamicObject. A
            // null Obj passes through, and the helper returns early.
            TimelineHighlightHelpers.DrawTooltip(overlay, e, (TimelineDynamicObject)Obj);
        }

        /// <summary>
        /// Leaves Polygon unchanged when Obj is null, or when any step throws, since the catch
        /// swallows the exception.
        /// </summary>
        public override void CalculatePolygon(TimelineFormOverlay overlay)
        {
            if (Obj == null)
                return;

            DocumentWindow wnd = null;
            try
            {
                wnd = PowerPointHelpers.PptApp.ActiveWindow;

                TimelineShade shade = (TimelineShade)Obj;

                int left;
                int right;
                int top;
                int bottom;

                // A placed shade is outlined across the full height of the rows, not just its own
                // shape height.
                if (!shade.IsSrc)
                {
                    left = wnd.PointsToScreenPixelsX(shade.Shape.Left);
                    right = wnd.PointsToScreenPixelsX(shade.Shape.Left + shade.Shape.Width);
                    top = wnd.PointsToScreenPixelsY(shade.Timeline.Rows.First().Top);
                    bottom = wnd.PointsToScreenPixelsY(shade.Timeline.Rows.Last().Bottom);
                }
                else
                {
                    // Left is clamped to the calendar column's left edge when the start position
                    // lies before it. Right switches to the column's right edge when the shade
                    // ends after the settings' end date. Left compares positions in points, while
                    // right compares dates.
                    left = shade.StartPosition.X >= shade.Timeline.CalendarColumn.Left ? wnd.PointsToScreenPixelsX(shade.StartPosition.X) :
                        wnd.PointsToScreenPixelsX(shade.Timeline.CalendarColumn.Left);

                    right = shade.End <= shade.Timeline.Settings.End ? wnd.PointsToScreenPixelsX(shade.EndPosition.X) :
                        wnd.PointsToScreenPixelsX(shade.Timeline.CalendarColumn.Right);

                    top = wnd.PointsToScreenPixelsY(shade.StartPosition.Y);
                    bottom = wnd.PointsToScreenPixelsY(shade.EndPosition.Y);
                }


                Rectangle boundRect = new Rectangle(left, top, right - left, bottom - top);
                boundRect = overlay.RectangleToClient(boundRect);

                // The fifth point repeats the first so the outline closes when drawn as a line
                // path.
                Polygon = new Point[5];
                Polygon[0] = new Point(boundRect.Left, boundRect.Top);
                Polygon[1] = new Point(boundRect.Right, boundRect.Top);
                Polygon[2] = new Point(boundRect.Right, boundRect.Bottom);
                Polygon[3] = new Point(boundRect.Left, boundRect.Bottom);
                Polygon[4] = new Point(boundRect.Left, boundRect.Top);
            }
            catch
            {
            }
            finally
            {
                // Releases the window COM reference whether or not the calculation succeeded.
                if (wnd != null)
                    Marshal.ReleaseComObject(wnd);
            }
        }
        #endregion
    }
}
