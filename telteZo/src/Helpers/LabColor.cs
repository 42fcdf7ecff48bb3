using System;

namespace telteZo.Helpers
{
    /// <summary>
    /// A colour in the CIE L*a*b* space (D65 white), where the distance between two colours
    /// follows how different they look.
    /// </summary>
    public class LabColor
    {
        public double L { get; private set; }
        public double A { get; private set; }
        public double B { get; private set; }

        /// <summary>
        /// From an Office RGB value (red in the low byte).
        /// </summary>
        public LabColor(int rgb)
        {
            double r = Linear(rgb & 0xFF), g = Linear(rgb >> 8 & 0xFF), b = Linear(rgb >> 16 & 0xFF);
            double x = F((r * 0.4124 + g * 0.3576 + b * 0.1805) / 0.95047);
            double y = F(r * 0.2126 + g * 0.7152 + b * 0.0722);
            double z = F((r * 0.0193 + g * 0.1192 + b * 0.9505) / 1.08883);
            L = 116 * y - 16;
            A = 500 * (x - y);
            B = 200 * (y - z);
        }

        private static double Linear(int c)
        {
            double v = c / 255.0;
            return v <= 0.04045 ? v / 12.92 : Math.Pow((v + 0.055) / 1.055, 2.4);
        }

        private static double F(double t)
        {
            return t > 216.0 / 24389 ? Math.Pow(t, 1.0 / 3) : (24389.0 / 27 * t + 16) / 116;
        }

        /// <summary>
        /// The distance to the other colour (CIE76 delta E); 0 for the same colour.
        /// </summary>
        public double CompareTo(LabColor other)
        {
            return Math.Sqrt(Math.Pow(L - other.L, 2) + Math.Pow(A - other.A, 2) + Math.Pow(B - other.B, 2));
        }
    }
}
