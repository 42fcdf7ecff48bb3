/*
 * Computes the lines that mark a row divider on the overlay. One horizontal line runs along the
 * row's top or bottom edge, as LineAbove selects, and a short vertical tick crosses each of its
 * ends. The row spans from the timeline's left edge to half of a zoomed 20-pixel width short of
 * the overlay's right edge, and everything is converted into overlay client coordinates.
 * PowerPoint errors are swallowed, and the window reference is always released.
 */
using telteZo.Helpers;
using System.Drawing;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Point = System.Drawing.Point;

namespace telteZo.Modules.TimelineWizard.Highlights
{
    public class TimelineRowDividerHighlight : TimelineHighlight
    {
        public TimelineObject Obj => Object;

        public TimelineRowDividerHighlight(TimelineRowDivider divider)
            : base(divider)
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

                TimelineRowDivider divider = (TimelineRowDivider)Obj;
                TimelineRow row = divider.Row;
                int left = window.PointsToScreenPixelsX(row.Timeline.Left);
                int width = UiHelpers.Zoom(20, window.HWND);
                // Unlike the row highlight, the right end here ignores the timeline's own width
                // and depends only on the overlay edge.
                int right = overlay.Right - width / 2;

                int rowtop = window.PointsToScreenPixelsY(row.Top);
                int rowbottom = window.PointsToScreenPixelsY(row.Top + row.Height);
                Rectangle rect = new Rectangle(left, rowtop, right - left, rowbottom - rowtop);
                rect = overlay.RectangleToClient(rect);
                // The arrays are replaced on every successful run, so a failure partway through
                // can leave them empty or half filled.
                Line1 = new Point[2];
                Line2 = new Point[2];
                Line3 = new Point[2];
                // Each tick reaches this distance above and below the line. With the line at y=100
                // and a distance of 6, a tick runs from y=94 to y=106.
                int distance = UiHelpers.Zoom(6, window.HWND);
                if (divider.LineAbove)
                {
                    Line1[0] = new Point(rect.Left, rect.Top);
                    Line1[1] = new Point(rect.Right, rect.Top);
                }
                else
                {
                    Line1[0] = new Point(rect.Left, rect.Bottom);
                    Line1[1] = new Point(rect.Right, rect.Bottom);
                }

                Line2[0] = new Point(Line1[0].X, Line1[0].Y - distance);
                Line2[1] = new Point(Line1[0].X, Line1[0].Y + distance);

                Line3[0] = new Point(Line1[1].X, Line1[1].Y - distance);
                Line3[1] = new Point(Line1[1].X, Line1[1].Y + distance);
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
