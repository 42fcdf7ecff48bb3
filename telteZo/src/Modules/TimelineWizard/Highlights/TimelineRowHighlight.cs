/*
 * Computes the closed five-point outline around a timeline row. Vertically it spans the row's top
 * to its bottom. Horizontally it runs from the timeline's left edge to whichever lies further
 * right: the timeline's right edge, or a point half a zoomed 20-pixel width inside the overlay's
 * right edge.
 */
using telteZo.Helpers;
using System;
using System.Drawing;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Point = System.Drawing.Point;

namespace telteZo.Modules.TimelineWizard.Highlights
{
    public class TimelineRowHighlight : TimelineHighlight
    {
        public TimelineObject Obj => Object;

        public TimelineRowHighlight(TimelineRow row)
            : base(row)
        {
        }

        public override void CalculatePolygon(TimelineFormOverlay overlay)
        {
            if (Obj == null)
                return;

            PowerPoint.DocumentWindow window = null;
            try
            {
                window = PowerPointHelpers.PptApp.ActiveWindow;

                TimelineRow row = (TimelineRow)Obj;
                int left = window.PointsToScreenPixelsX(row.Timeline.Left);
                int right = window.PointsToScreenPixelsX(row.Timeline.Left + row.Timeline.Width);
                int width = UiHelpers.Zoom(20, window.HWND);
                // With overlay.Right at 1000 and a zoomed width of 20, the candidate is 990. A
                // timeline ending at 950 is stretched to 990, while one ending at 1020 keeps 1020.
                right = Math.Max(overlay.Right - width / 2, right);

                int rowtop = window.PointsToScreenPixelsY(row.Top);
                int rowbottom = window.PointsToScreenPixelsY(row.Top + row.Height);
                Rectangle rect = new Rectangle(left, rowtop, right - left, rowbottom - rowtop);
                rect = overlay.RectangleToClient(rect);
                Polygon = new Point[5];
                Polygon[0] = new Point(rect.Left, rect.Top);
                Polygon[1] = new Point(rect.Right, rect.Top);
                Polygon[2] = new Point(rect.Right, rect.Bottom);
                Polygon[3] = new Point(rect.Left, rect.Bottom);
                Polygon[4] = new Point(rect.Left, rect.Top);
            }
            catch { }
            finally
            {
                if (window != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
            }
        }
    }
}
