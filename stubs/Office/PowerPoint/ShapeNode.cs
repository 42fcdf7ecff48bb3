// Stand-in for Microsoft.Office.Interop.PowerPoint.ShapeNode.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class ShapeNode
    {
        internal ShapeNode(float x, float y) { Points = new float[,] { { x, y } }; }

        public object Points { get; }
    }
}
