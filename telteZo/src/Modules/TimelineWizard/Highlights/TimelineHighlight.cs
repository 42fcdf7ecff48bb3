/*
 * Base class for overlay highlights. It holds the timeline object plus point arrays that
 * subclasses fill in CalculatePolygon, and paints them in OnPaint. Each paint recalculates the
 * geometry, then draws every non-null shape twice: solid white underneath, then dotted colour on
 * top. The colour is chosen from the object's type and state, and DrawTooltip is called last. The
 * shapes are kept in overlay client coordinates; offset is applied only to cloned copies at draw
 * time. The mouse hooks are empty defaults for subclasses to override.
 */
using telteZo.Core;
using telteZo.Resources;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace telteZo.Modules.TimelineWizard.Highlights
{
    public abstract class TimelineHighlight
    {
        /// <summary>
        /// Set once in the constructor; subclasses only read it.
        /// </summary>
        public TimelineObject Object { get; private set; }

        /// <summary>
        /// Treated as closed when its first and last points coincide, in which case it is drawn
        /// with DrawPolygon; otherwise it is drawn as an open curve.
        /// </summary>
        public Point[] Polygon { get; protected set; }

        public Point[] Line1 { get; protected set; }
        public Point[] Line2 { get; protected set; }
        public Point[] Line3 { get; protected set; }

        public Point[] PolygonLabel { get; protected set; }
        public Point[] PolygonBrace { get; protected set; }

        public Point[] PolygonLabelT { get; protected set; }
        public Point[] PolygonLabelL { get; protected set; }
        public Point[] PolygonLabelR { get; protected set; }
        public Point[] PolygonLabelB { get; protected set; }

        public Point[] PolygonLabelCL { get; protected set; }
        public Point[] PolygonLabelCC { get; protected set; }
        public Point[] PolygonLabelCR { get; protected set; }

        public Point[] PolygonLabelTL { get; protected set; }
        public Point[] PolygonLabelTC { get; protected set; }
        public Point[] PolygonLabelTR { get; protected set; }

        public Point[] PolygonLabelBL { get; protected set; }
        public Point[] PolygonLabelBC { get; protected set; }
        public Point[] PolygonLabelBR { get; protected set; }

        public TimelineHighlight(TimelineObject obj)
        {
            Object = obj;
        }

        public virtual void OnPaint(TimelineFormOverlay overlay, Point offset, PaintEventArgs e)
        {
            // When the overlay is hidden, neither the geometry nor the tooltip is recalculated.
            if (!overlay.Visible)
                return;

            CalculatePolygon(overlay);

            // Colour roles: p1 red is the default, p2 gray marks source objects and non-target
            // label zones, p3 dark gray marks unselected items, p4 orange marks labels, braces and
            // the active drop target, and p5 white is the solid underlay.
            using (Pen p1 = new Pen(Core.Constants.CORPORATE_RED, 2))
            using (Pen p2 = new Pen(Color.Gray, 2))
            using (Pen p3 = new Pen(Color.DarkGray, 2))
            using (Pen p4 = new Pen(Color.FromArgb(236, 106, 2), 2))
            using (Pen p5 = new Pen(Color.White, 2))
            {
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

                // A {1, 1} pattern alternates one pen width drawn with one skipped. Because p5 has
                // no pattern, the white shows through the gaps.
                p1.DashPattern = new float[] { 1, 1 };
                p2.DashPattern = new float[] { 1, 1 };
                p4.DashPattern = new float[] { 1, 1 };
                p3.DashPattern = new float[] { 1, 1 };

                // Row dividers draw their three lines only when all three have been set.
                if (Object is TimelineRowDivider && Line1 != null && Line2 != null && Line3 != null)
                {
                    DrawLineDash(Line1, e, offset, p5, p1);
                    DrawLineDash(Line2, e, offset, p5, p1);
                    DrawLineDash(Line3, e, offset, p5, p1);
                }

                // Fewer than three points cannot enclose an area, so the main outline is skipped.
                if (Polygon != null && Polygon.Length >= 3)
                {
                    // Precedence for dynamic objects: a source object is gray, an unselected item
                    // is dark gray, and everything else is red. Items additionally draw whichever
                    // of Line1 and Line2 are set.
                    if (Object is TimelineDynamicObject)
                    {
                        if ((Object as TimelineDynamicObject).IsSrc)
                            DrawPoligonDash(Polygon, e, offset, p5, p2);
                        else if (Object is TimelineItem && !(Object as TimelineItem).IsSelected)
                            DrawPoligonDash(Polygon, e, offset, p5, p3);
                        else
                            DrawPoligonDash(Polygon, e, offset, p5, p1);

                        if (Object is TimelineItem)
                        {
                            if (Line1 != null)
                                DrawLineDash(Line1, e, offset, p5, p1);

                            if (Line2 != null)
                                DrawLineDash(Line2, e, offset, p5, p1);
                        }
                    }
                    else if (Object is TimelineRow)
                    {
                        if ((Object as TimelineRow).IsSrc)
                            DrawPoligonDash(Polygon, e, offset, p5, p2);
                        else
                            DrawPoligonDash(Polygon, e, offset, p5, p1);
                    }
                    else if (!(Object is TimelineLabel))
                        DrawPoligonDash(Polygon, e, offset, p5, p1);
                }

                if (PolygonLabel != null)
                {
                    // While a label is being moved, its own outline turns orange only when Dest is
                    // TextRect and is gray otherwise; when the label is not moving it is always
                    // orange.
                    if (Object is TimelineLabel && (Object as TimelineLabel).IsMove)
                    {
                        var label = Object as TimelineLabel;
                        DrawPoligonDash(PolygonLabel, e, offset, p5, label.Dest == DestRect.TextRect ? p4 : p2);
                    }
                    else
                        DrawPoligonDash(PolygonLabel, e, offset, p5, p4);
                }

                if (PolygonBrace != null)
                    DrawPoligonDash(PolygonBrace, e, offset, p5, p4);

                // The twelve drop-zone outlines appear only while a label is moving. The zone
                // whose DestRect matches Dest is orange and the rest are gray, and any zone left
                // null is skipped.
                if (Object is TimelineLabel && (Object as TimelineLabel).IsMove)
                {
                    var label = Object as TimelineLabel;

                    if (PolygonLabelT != null)
                        DrawPoligonDash(PolygonLabelT, e, offset, p5, label.Dest == DestRect.Top ? p4 : p2);

                    if (PolygonLabelL != null)
                        DrawPoligonDash(PolygonLabelL, e, offset, p5, label.Dest == DestRect.Left ? p4 : p2);

                    if (PolygonLabelR != null)
                        DrawPoligonDash(PolygonLabelR, e, offset, p5, label.Dest == DestRect.Right ? p4 : p2);

                    if (PolygonLabelB != null)
                        DrawPoligonDash(PolygonLabelB, e, offset, p5, label.Dest == DestRect.Bottom ? p4 : p2);

                    if (PolygonLabelCL != null)
                        DrawPoligonDash(PolygonLabelCL, e, offset, p5, label.Dest == DestRect.CenterLeft ? p4 : p2);

                    if (PolygonLabelCC != null)
                        DrawPoligonDash(PolygonLabelCC, e, offset, p5, label.Dest == DestRect.CenterCenter ? p4 : p2);

                    if (PolygonLabelCR != null)
                        DrawPoligonDash(PolygonLabelCR, e, offset, p5, label.Dest == DestRect.CenterRight ? p4 : p2);

                    if (PolygonLabelTL != null)
                        DrawPoligonDash(PolygonLabelTL, e, offset, p5, label.Dest == DestRect.TopLeft ? p4 : p2);

                    if (PolygonLabelTC != null)
                        DrawPoligonDash(PolygonLabelTC, e, offset, p5, label.Dest == DestRect.TopCenter ? p4 : p2);

                    if (PolygonLabelTR != null)
                        DrawPoligonDash(PolygonLabelTR, e, offset, p5, label.Dest == DestRect.TopRight ? p4 : p2);

                    if (PolygonLabelBL != null)
                        DrawPoligonDash(PolygonLabelBL, e, offset, p5, label.Dest == DestRect.BottomLeft ? p4 : p2);

                    if (PolygonLabelBC != null)
                        DrawPoligonDash(PolygonLabelBC, e, offset, p5, label.Dest == DestRect.BottomCenter ? p4 : p2);

                    if (PolygonLabelBR != null)
                        DrawPoligonDash(PolygonLabelBR, e, offset, p5, label.Dest == DestRect.BottomRight ? p4 : p2);
                }
            }

            // Runs after all outlines so that the tooltip paints on top. It is reached even when
            // no shape was drawn.
            DrawTooltip(overlay, e);
        }

        public virtual void DrawTooltip(TimelineFormOverlay overlay, PaintEventArgs e)
        { }

        public virtual void OnMouseEnter(MouseEventArgs e) { }
        public virtual void OnMouseLeave(MouseEventArgs e) { }
        public virtual void OnMouseMove(MouseEventArgs e) { }
        public virtual void OnMouseUp(MouseEventArgs e) { }
        public virtual void OnMouseDown(MouseEventArgs e) { }

        public virtual void CalculatePolygon(TimelineFormOverlay overlay) { }

        private void DrawLineDash(Point[] line1, PaintEventArgs e, Point offset, Pen pen1, Pen pen2)
        {
            // Point is a struct, so offsetting the cloned elements leaves the stored array
            // untouched for the next paint. Only the first two points are drawn.
            var line = (Point[])line1.Clone();

            for (int i = 0; i < line.Length; i++)
                line[i].Offset(offset);

            e.Graphics.DrawLine(pen1, line[0], line[1]);
            e.Graphics.DrawLine(pen2, line[0], line[1]);
        }

        private void DrawPoligonDash(Point[] polygon1, PaintEventArgs e, Point offset, Pen pen1, Pen pen2)
        {
            var polygon = (Point[])polygon1.Clone();

            for (int i = 0; i < polygon.Length; i++)
                polygon[i].Offset(offset);

            // Open shapes are drawn as a curve with tension 0, which renders straight segments
            // between the points. Closed shapes repeat their start point, so DrawPolygon draws a
            // zero-length closing edge.
            if (polygon[0].X == polygon[polygon.Length - 1].X && polygon[0].Y == polygon[polygon.Length - 1].Y)
            {
                e.Graphics.DrawPolygon(pen1, polygon);
                e.Graphics.DrawPolygon(pen2, polygon);
            }
            else
            {
                e.Graphics.DrawCurve(pen1, polygon, 0);
                e.Graphics.DrawCurve(pen2, polygon, 0);
            }              
        }
    }
}
