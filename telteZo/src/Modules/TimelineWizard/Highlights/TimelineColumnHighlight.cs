/*
 * Outlines a timeline column as a rectangle running from the timeline's top to the bottom of its
 * last row. The bounds are converted from slide points to screen pixels through the active
 * PowerPoint window, then into overlay client coordinates, and stored as a closed five-point
 * Polygon that the base OnPaint draws.
 */
using telteZo.Core;
using telteZo.Helpers;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace telteZo.Modules.TimelineWizard.Highlights
{
    public class TimelineColumnHighlight : TimelineHighlight
    {
        public TimelineObject Obj => Object;

        public TimelineColumnHighlight(TimelineColumn column) : base(column) { }

        public override void CalculatePolygon(TimelineFormOverlay overlay)
        {
            if (Obj == null)
                return;

            Microsoft.Office.Interop.PowerPoint.DocumentWindow dw = null;

            try
            {
                dw = PowerPointHelpers.PptApp.ActiveWindow;

                var column = Obj as TimelineColumn;

                var left = dw.PointsToScreenPixelsX(column.Left);
                var right = dw.PointsToScreenPixelsX(column.Left + column.Width);

                var top = dw.PointsToScreenPixelsY(column.Timeline.Top);
                // Last() throws on an empty Rows collection; the empty catch swallows that,
                // leaving Polygon unchanged.
                var bottom = dw.PointsToScreenPixelsY(column.Timeline.Rows.Last().Bottom);

                var rect = new Rectangle(left, top, right - left, bottom - top);
                rect = overlay.RectangleToClient(rect);

                // The repeated first point closes the shape so that the base class draws it with
                // DrawPolygon.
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
                // Releases the active window's COM reference on both the success path and the
                // exception path.
                if (dw != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(dw);
            }
        }
    }
}
