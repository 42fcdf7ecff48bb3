using Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;

namespace telteZo.Helpers
{
    /// <summary>
    /// Shape extensions. The setters write only when the value changes, so unchanged shapes
    /// add nothing to PowerPoint's undo list.
    /// </summary>
    public static partial class Extensions
    {
        public static void SetLeft(this Shape shape, float left)
        {
            if (shape.Left != left) shape.Left = left;
        }

        public static void SetTop(this Shape shape, float top)
        {
            if (shape.Top != top) shape.Top = top;
        }

        public static void SetWidth(this Shape shape, float width)
        {
            if (shape.Width != width) shape.Width = width;
        }

        public static void SetHeight(this Shape shape, float height)
        {
            if (shape.Height != height) shape.Height = height;
        }

        /// <summary>
        /// The tip angle of a process arrow shape, in radians (see PowerPointHelpers.GetAngle).
        /// </summary>
        public static double GetAngle(this Shape shape) => PowerPointHelpers.GetAngle(shape);

        public static void SetAngle(this Shape shape, double angle) => PowerPointHelpers.SetAngle(shape, angle);

        /// <summary>
        /// The members of a group shape; empty for any other shape.
        /// </summary>
        public static List<Shape> GetGroupItems(this Shape shape) => PowerPointHelpers.GetGroupItems(shape);

        public static bool IsChart(this Shape shape) => PowerPointHelpers.IsChart(shape);

        public static bool IsTable(this Shape shape) => PowerPointHelpers.IsTable(shape);
    }
}
