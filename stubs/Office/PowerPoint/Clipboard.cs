// Stand-in for the Office clipboard: Copy/Cut keep copies of shapes or slides in memory for Paste.
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    internal static class Clipboard
    {
        private static readonly Shapes holder = new Shapes(null);
        internal static List<Slide> Slides = new List<Slide>();
        internal static Shape Format;

        internal static IEnumerable<Shape> Shapes => holder.Items;

        internal static void SetShapes(IEnumerable<Shape> shapes)
        {
            var list = shapes.ToList();
            holder.Items.Clear();
            Slides.Clear();
            foreach (var s in list)
                s.CloneInto(holder);
        }

        internal static void SetSlides(IEnumerable<Slide> slides)
        {
            holder.Items.Clear();
            Slides = slides.ToList();
        }
    }
}
