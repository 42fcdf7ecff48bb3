/*
 * Computes the outlines that a timeline label highlight draws on the overlay. CalculatePolygon
 * converts each of the label's RectangleF areas to a screen rectangle with
 * TimelineHelpers.GetLabelRect against PowerPoint's active window, maps it into the overlay's
 * client coordinates, and stores it as a closed five-point outline. If the label has visible text,
 * the main outline is rebuilt. While the label is moving and its item is not a global milestone,
 * thirteen more outlines are filled for the side, centre and corner targets. Errors from
 * PowerPoint are swallowed, and the window reference is released afterwards.
 */
using telteZo.Helpers;
using System.Drawing;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Point = System.Drawing.Point;

namespace telteZo.Modules.TimelineWizard.Highlights
{
    public class TimelineLabelHighlight : TimelineHighlight
    {
        public TimelineObject Obj => Object;

        public TimelineLabelHighlight(TimelineLabel label)
            : base(label)
        {
        }

        public override void CalculatePolygon(TimelineFormOverlay overlay)
        {
            // With no object, every outline keeps its previous value.
            if (Obj == null)
                return;

            TimelineLabel label = (TimelineLabel)Obj;
            // A hidden or textless item gets a main outline of five points at (0,0). The target
            // outlines are left exactly as they were.
            if (!label.TimelineItem.HasText || !label.TimelineItem.Visible)
            {
                PolygonLabel = new Point[5];
                return;
            }

            // Outside a move only the main outline is refreshed below, so the side and centre
            // targets are cleared here to stop stale move targets from showing. The corner targets
            // are cleared too.
            if (!label.IsMove)
            {
                PolygonLabel = new Point[5];
                PolygonLabelT = new Point[5];
                PolygonLabelL = new Point[5];
                PolygonLabelR = new Point[5];
                PolygonLabelB = new Point[5];
                PolygonLabelCL = new Point[5];
                PolygonLabelCC = new Point[5];
                PolygonLabelCR = new Point[5];
                PolygonLabelTL = new Point[5];
                PolygonLabelTC = new Point[5];
                PolygonLabelTR = new Point[5];
                PolygonLabelBL = new Point[5];
                PolygonLabelBC = new Point[5];
                PolygonLabelBR = new Point[5];
            }

            // The window is declared outside the try block so the finally block can release it
            // even when a later call throws.
            PowerPoint.DocumentWindow window = null;
            try
            {
                // The COM reference obtained here is released in the finally block.
                window = PowerPointHelpers.PptApp.ActiveWindow;

                RectangleF textRect = label.TextRect;
                Rectangle textRectClient = TimelineHelpers.GetLabelRect(window, textRect);
                // GetLabelRect yields screen coordinates, so the rectangle is shifted into the
                // overlay's client space. For example, with the overlay's client origin at screen
                // (100,50), a screen rectangle at (300,200) sized 80×20 becomes (200,150) sized
                // 80×20.
                textRectClient = overlay.RectangleToClient(textRectClient);
                PolygonLabel = CreatePoligon(textRectClient);

                // A global milestone gets only the main outline even while it is moving. Its
                // thirteen target outlines are not cleared on this path, so they keep whatever
                // they held before.
                if (label.IsMove && !label.TimelineItem.MilestoneGlobal)
                {
                    textRect = label.RectTop;
                    textRectClient = TimelineHelpers.GetLabelRect(window, textRect);
                    textRectClient = overlay.RectangleToClient(textRectClient);
                    PolygonLabelT = CreatePoligon(textRectClient);

                    textRect = label.RectLeft;
                    textRectClient = TimelineHelpers.GetLabelRect(window, textRect);
                    textRectClient = overlay.RectangleToClient(textRectClient);
                    PolygonLabelL = CreatePoligon(textRectClient);

                    textRect = label.RectRight;
                    textRectClient = TimelineHelpers.GetLabelRect(window, textRect);
                    textRectClient = overlay.RectangleToClient(textRectClient);
                    PolygonLabelR = CreatePoligon(textRectClient);

                    textRect = label.RectBottom;
                    textRectClient = TimelineHelpers.GetLabelRect(window, textRect);
                    textRectClient = overlay.RectangleToClient(textRectClient);
                    PolygonLabelB = CreatePoligon(textRectClient);

                    textRect = label.RectCenterLeft;
                    textRectClient = TimelineHelpers.GetLabelRect(window, textRect);
                    textRectClient = overlay.RectangleToClient(textRectClient);
                    PolygonLabelCL = CreatePoligon(textRectClient);

                    textRect = label.RectCenterCenter;
                    textRectClient = TimelineHelpers.GetLabelRect(window, textRect);
                    textRectClient = overlay.RectangleToClient(textRectClient);
                    PolygonLabelCC = CreatePoligon(textRectClient);

                    textRect = label.RectCenterRight;
                    textRectClient = TimelineHelpers.GetLabelRect(window, textRect);
                    textRectClient = overlay.RectangleToClient(textRectClient);
                    PolygonLabelCR = CreatePoligon(textRectClient);

                    textRect = label.RectTopLeft;
                    textRectClient = TimelineHelpers.GetLabelRect(window, textRect);
                    textRectClient = overlay.RectangleToClient(textRectClient);
                    PolygonLabelTL = CreatePoligon(textRectClient);

                    textRect = label.RectTopCenter;
                    textRectClient = TimelineHelpers.GetLabelRect(window, textRect);
                    textRectClient = overlay.RectangleToClient(textRectClient);
                    PolygonLabelTC = CreatePoligon(textRectClient);

                    textRect = label.RectTopRight;
                    textRectClient = TimelineHelpers.GetLabelRect(window, textRect);
                    textRectClient = overlay.RectangleToClient(textRectClient);
                    PolygonLabelTR = CreatePoligon(textRectClient);

                    textRect = label.RectBottomLeft;
                    textRectClient = TimelineHelpers.GetLabelRect(window, textRect);
                    textRectClient = overlay.RectangleToClient(textRectClient);
                    PolygonLabelBL = CreatePoligon(textRectClient);

                    textRect = label.RectBottomCenter;
                    textRectClient = TimelineHelpers.GetLabelRect(window, textRect);
                    textRectClient = overlay.RectangleToClient(textRectClient);
                    PolygonLabelBC = CreatePoligon(textRectClient);

                    textRect = label.RectBottomRight;
                    textRectClient = TimelineHelpers.GetLabelRect(window, textRect);
                    textRectClient = overlay.RectangleToClient(textRectClient);
                    PolygonLabelBR = CreatePoligon(textRectClient);
                }
            }
            catch { }
            finally
            {
                // Release happens whether or not the calculations succeeded.
                if (window != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
            }
        }

        /// <summary>
        /// Returns five points, going right along the top edge first, with the last point repeating
        /// the first to close the shape. For example, a rectangle at (10,20) sized 30×5 gives
        /// (10,20), (40,20), (40,25), (10,25), (10,20).
        /// </summary>
        private Point[] CreatePoligon(Rectangle rect)
        {
            return new Point[]
            {
                new Point(rect.Left, rect.Top),
                new Point(rect.Right, rect.Top),
                new Point(rect.Right, rect.Bottom),
                new Point(rect.Left, rect.Bottom),
                new Point(rect.Left, rect.Top),
            };
        }
    }
}
