// Stand-in for Microsoft.Office.Interop.Word.ShapeRange.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public class ShapeRange : ComCollection<Shape>
    {
        public void Add(Shape shape) => Items.Add(shape);
    }
}
