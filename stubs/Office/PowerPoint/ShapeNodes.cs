// Stand-in for Microsoft.Office.Interop.PowerPoint.ShapeNodes: the points of a freeform.
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ShapeNodes : ComCollection<ShapeNode>
    {
        internal ShapeNodes(IEnumerable<float[]> points) { Items.AddRange(points.Select(p => new ShapeNode(p[0], p[1]))); }
    }
}
