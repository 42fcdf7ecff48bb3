/*
 * Computes the two outlines for a shade's label: a rectangle around the label text and, when the
 * shade has a brace shape, the brace polygon from TimelineHighlightHelpers. Both arrays are
 * replaced with fresh default-point arrays at the start of every call. So a null object, a shade
 * without text, or a failure leaves zero points rather than outlines from an earlier call. The
 * label rectangle comes from TimelineHelpers.GetLabelRect and the brace rectangle from
 * PowerPointHelpers.GetShapeRect, both mapped to overlay client coordinates.
 */
#region Using Directives


using Microsoft.Office.Interop.PowerPoint;

using telteZo.Helpers;

using System.Runtime.InteropServices;

#endregion

namespace telteZo.Modules.TimelineWizard.Highlights
{
    public class TimelineShadeLabelHighlight : TimelineHighlight
    {
        #region Public Properties
        public TimelineObject Obj { get { return Object; } }
        #endregion

        #region Construction
        public TimelineShadeLabelHighlight(TimelineShadeLabel shadeLabel) : base(shadeLabel) { }
        #endregion

        #region Public Methods
        public override void CalculatePolygon(TimelineFormOverlay overlay)
        {
            // The reset happens before any early return, so callers always find non-null arrays.
            PolygonLabel = new System.Drawing.Point[5];
            PolygonBrace = new System.Drawing.Point[7];

            if (Obj == null)
                return;

            TimelineShadeLabel shadeLabel = (TimelineShadeLabel)Obj;
            // A shade without text gets no label outline; both arrays keep their default points.
            if (!shadeLabel.TimelineShade.HasText)
                return;

            DocumentWindow wnd = null;
            try
            {
                wnd = PowerPointHelpers.PptApp.ActiveWindow;

                // Built from the label's TextRect through the active window, then mapped into
                // overlay client coordinates like the brace below.
                System.Drawing.Rectangle rect = TimelineHelpers.GetLabelRect(wnd, shadeLabel.TextRect);

                rect = overlay.RectangleToClient(rect);

                PolygonLabel[0] = new System.Drawing.Point(rect.Left, rect.Top);
                PolygonLabel[1] = new System.Drawing.Point(rect.Right, rect.Top);
                PolygonLabel[2] = new System.Drawing.Point(rect.Right, rect.Bottom);
                PolygonLabel[3] = new System.Drawing.Point(rect.Left, rect.Bottom);
                PolygonLabel[4] = new System.Drawing.Point(rect.Left, rect.Top);

                TimelineShade shade = shadeLabel.TimelineShade;
                
                // Without a brace shape, PolygonBrace keeps its seven default points.
                if(shade.ShapeBrace != null)
                {
                    Shape braceShape = shade.ShapeBrace;
                    rect = PowerPointHelpers.GetShapeRect(wnd, braceShape);
                    rect = overlay.RectangleToClient(rect);
                    // The returned array replaces the seven-slot one and may hold seven or four
                    // points, depending on where the brace tip falls.
                    PolygonBrace = TimelineHighlightHelpers.GetBracePolygon(shade, rect);

                }

            }
            catch
            {
            }
            finally
            {
                // Releases the window COM reference in every case, including after a swallowed
                // exception.
                if (wnd != null)
                    Marshal.ReleaseComObject(wnd);
            }
        }
        #endregion
    }
}
