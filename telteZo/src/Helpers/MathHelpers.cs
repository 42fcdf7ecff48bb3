using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Numerics;

namespace telteZo.Helpers
{
    /// <summary>
    /// Plane geometry for connecting and zooming shapes: lines, rotated rectangles, ellipses and
    /// the polynomial roots their tangents need. Angles are in radians.
    /// </summary>
    public static class MathHelpers
    {
        /// <summary>
        /// Rotates (x, y) around the origin; returns { x', y' }.
        /// </summary>
        public static double[] RotatePoint(double x, double y, double angle)
        {
            double cos = Math.Cos(angle), sin = Math.Sin(angle);
            return new[] { x * cos - y * sin, x * sin + y * cos };
        }

        /// <summary>
        /// Rotates a point given relative to center and returns it in absolute coordinates.
        /// </summary>
        public static PointF RotatePointAroundOrigin(PointF center, PointF relative, double angle)
        {
            double[] r = RotatePoint(relative.X, relative.Y, angle);
            return new PointF((float)(center.X + r[0]), (float)(center.Y + r[1]));
        }

        public static double LineLength(double x1, double y1, double x2, double y2)
        {
            return Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
        }

        public static float LineLength(PointF p1, PointF p2) => (float)LineLength(p1.X, p1.Y, p2.X, p2.Y);

        /// <summary>
        /// Whether segment 1 (x1,y1)-(x2,y2) and segment 2 (x3,y3)-(x4,y4) cross. Segments that only
        /// touch at an end (a zoom line ending on a corner) and parallel segments do not count.
        /// </summary>
        public static bool LineIntersectsLine(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
        {
            double d = (x2 - x1) * (y4 - y3) - (y2 - y1) * (x4 - x3);
            if (d == 0) return false;

            double r = ((y1 - y3) * (x4 - x3) - (x1 - x3) * (y4 - y3)) / d;
            double s = ((y1 - y3) * (x2 - x1) - (x1 - x3) * (y2 - y1)) / d;
            const double e = 1e-9;
            return r > e && r < 1 - e && s > e && s < 1 - e;
        }

        /// <summary>
        /// Whether segment l1p1-l1p2 crosses segment l2p1-l2p2.
        /// </summary>
        public static bool LineIntersectsLine(PointF l1p1, PointF l1p2, PointF l2p1, PointF l2p2)
        {
            return LineIntersectsLine(l1p1.X, l1p1.Y, l1p2.X, l1p2.Y, l2p1.X, l2p1.Y, l2p2.X, l2p2.Y);
        }

        /// <summary>
        /// Whether the segment crosses an edge of the (possibly rotated) rectangle whose corners
        /// are given in order around it.
        /// </summary>
        public static bool LineIntersectsRectangle(PointF p1, PointF p2, IList<PointF> corners)
        {
            for (int i = 0; i < corners.Count; i++)
            {
                if (LineIntersectsLine(p1, p2, corners[i], corners[(i + 1) % corners.Count])) return true;
            }
            return false;
        }

        /// <summary>
        /// Whether the point lies inside or on the convex polygon whose corners are given in order.
        /// </summary>
        public static bool IsPointInsideRectangle(PointF p, IList<PointF> corners)
        {
            int sign = 0;
            for (int i = 0; i < corners.Count; i++)
            {
                PointF a = corners[i], b = corners[(i + 1) % corners.Count];
                double cross = (double)(b.X - a.X) * (p.Y - a.Y) - (double)(b.Y - a.Y) * (p.X - a.X);
                if (cross == 0) continue;
                int s = cross > 0 ? 1 : -1;
                if (sign == 0) sign = s;
                else if (s != sign) return false;
            }
            return true;
        }

        /// <summary>
        /// The angle between two lines, from 0 (parallel) to pi/2 (perpendicular).
        /// </summary>
        public static double AngleBetweenLines(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
        {
            double a = Math.Atan2(y2 - y1, x2 - x1) - Math.Atan2(y4 - y3, x4 - x3);
            a = Math.Abs(a) % Math.PI;
            return a > Math.PI / 2 ? Math.PI - a : a;
        }

        /// <summary>
        /// The discriminant of the line through (x1,y1)-(x2,y2) against the axis-aligned ellipse
        /// with half-axes a, b centred at (cx, cy): negative when the line misses, 0 when it
        /// touches, positive when it cuts through. The direction is normalised, so the value does
        /// not depend on how far apart the two points are.
        /// </summary>
        public static double LineIntersectEllipseD(double a, double b, double cx, double cy, double x1, double y1, double x2, double y2)
        {
            double length = LineLength(x1, y1, x2, y2);
            if (length == 0) return double.NaN;

            double dx = (x2 - x1) / length, dy = (y2 - y1) / length;
            double px = x1 - cx, py = y1 - cy;
            double qa = dx * dx / (a * a) + dy * dy / (b * b);
            double qb = 2 * (px * dx / (a * a) + py * dy / (b * b));
            double qc = px * px / (a * a) + py * py / (b * b) - 1;
            return qb * qb - 4 * qa * qc;
        }

        /// <summary>
        /// The points where the segment p1-p2 crosses the rectangle's edges, in the order of the
        /// edges (top, right, bottom, left), without repeats.
        /// </summary>
        public static List<PointF> IntersectThroughCenter(PointF p1, PointF p2, RectangleF rect)
        {
            PointF[] corners =
            {
                new PointF(rect.Left, rect.Top), new PointF(rect.Right, rect.Top),
                new PointF(rect.Right, rect.Bottom), new PointF(rect.Left, rect.Bottom)
            };
            List<PointF> points = new List<PointF>();
            for (int i = 0; i < 4; i++)
            {
                PointF a = corners[i], b = corners[(i + 1) % 4];
                double d = (double)(p2.X - p1.X) * (b.Y - a.Y) - (double)(p2.Y - p1.Y) * (b.X - a.X);
                if (d == 0) continue;
                double r = ((double)(p1.Y - a.Y) * (b.X - a.X) - (double)(p1.X - a.X) * (b.Y - a.Y)) / d;
                double s = ((double)(p1.Y - a.Y) * (p2.X - p1.X) - (double)(p1.X - a.X) * (p2.Y - p1.Y)) / d;
                if (r < 0 || r > 1 || s < 0 || s > 1) continue;

                PointF p = new PointF((float)(p1.X + r * (p2.X - p1.X)), (float)(p1.Y + r * (p2.Y - p1.Y)));
                if (!points.Any(q => Math.Abs(q.X - p.X) < 0.001 && Math.Abs(q.Y - p.Y) < 0.001)) points.Add(p);
            }
            return points;
        }

        /// <summary>
        /// Real roots of t^2 + a*t + b = 0 into x[0], x[1] (smaller first); returns how many (0 or
        /// 2, a double root counting twice).
        /// </summary>
        public static int SolveP2(ref double[] x, double a, double b)
        {
            double d = a * a - 4 * b;
            if (d < 0) return 0;

            double sq = Math.Sqrt(d);
            x[0] = (-a - sq) / 2;
            x[1] = (-a + sq) / 2;
            return 2;
        }

        /// <summary>
        /// Real roots of t^4 + a*t^3 + b*t^2 + c*t + d = 0 into x (ascending); returns how many.
        /// The four complex roots are found together (Durand-Kerner); a root counts as real when
        /// its imaginary part is negligible.
        /// </summary>
        public static int SolveP4(ref double[] x, double a, double b, double c, double d)
        {
            Complex[] roots = { new Complex(0.4, 0.9), new Complex(-0.65, 0.72), new Complex(0.12, -1.3), new Complex(-1.1, -0.3) };
            Func<Complex, Complex> p = t => (((t + a) * t + b) * t + c) * t + d;

            for (int iteration = 0; iteration < 500; iteration++)
            {
                double change = 0;
                for (int i = 0; i < 4; i++)
                {
                    Complex denominator = Complex.One;
                    for (int j = 0; j < 4; j++)
                    {
                        if (j != i) denominator *= roots[i] - roots[j];
                    }
                    if (denominator == Complex.Zero) denominator = new Complex(1e-12, 0);
                    Complex step = p(roots[i]) / denominator;
                    roots[i] -= step;
                    change = Math.Max(change, step.Magnitude);
                }
                if (change < 1e-14) break;
            }

            double[] real = roots
                .Where(r => Math.Abs(r.Imaginary) < 1e-7 * Math.Max(1, r.Magnitude))
                .Select(r => r.Real)
                .OrderBy(r => r)
                .ToArray();
            for (int i = 0; i < real.Length && i < x.Length; i++) x[i] = real[i];
            return real.Length;
        }
    }
}
