// Stand-in for Microsoft.Office.Interop.Word.Selection: the chosen floating and inline shapes.
namespace Microsoft.Office.Interop.Word
{
    public class Selection
    {
        public ShapeRange ShapeRange { get; } = new ShapeRange();
        public ShapeRange ChildShapeRange { get; } = new ShapeRange();
        public bool HasChildShapeRange => ChildShapeRange.Count > 0;
        public InlineShapes InlineShapes { get; } = new InlineShapes();
    }
}
