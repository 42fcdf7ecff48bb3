// Stand-in for Microsoft.Office.Interop.PowerPoint.ShapeNodes: the outline points of a shape; edits move the shape's bounds.
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ShapeNodes : ComCollection<ShapeNode>
    {
        private readonly Shape shape;

        internal ShapeNodes(Shape shape, IEnumerable<float[]> points, IList<MsoSegmentType> segments = null)
        {
            this.shape = shape;
            Items.AddRange(points.Select((p, i) => new ShapeNode(p[0], p[1], segments != null && i < segments.Count ? segments[i] : MsoSegmentType.msoSegmentLine)));
        }

        /// <summary>
        /// EditingType and X2 to Y3 are ignored, so a curve's control points are not kept.
        /// </summary>
        public void Insert(int Index, MsoSegmentType SegmentType, MsoEditingType EditingType, float X1, float Y1, float X2 = 0, float Y2 = 0, float X3 = 0, float Y3 = 0)
        {
            Items.Insert(System.Math.Min(Index, Items.Count), new ShapeNode(X1, Y1, SegmentType));
            Fit();
        }

        public void SetPosition(int Index, float X1, float Y1)
        {
            var n = Item(Index);
            n.X = X1;
            n.Y = Y1;
            Fit();
        }

        public void Delete(int Index)
        {
            Item(Index);
            Items.RemoveAt(Index - 1);
            Fit();
        }

        private void Fit()
        {
            if (Items.Count == 0)
                return;
            shape.FitToNodes(Items.Min(n => n.X), Items.Min(n => n.Y), Items.Max(n => n.X), Items.Max(n => n.Y));
            if (shape.Type == MsoShapeType.msoAutoShape)
            {
                shape.Type = MsoShapeType.msoFreeform;
                shape.AutoShapeType = MsoAutoShapeType.msoShapeNotPrimitive;
            }
        }
    }
}
