// Stand-in for Microsoft.Office.Interop.PowerPoint.GroupShapes: the members of a group.
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class GroupShapes : ComCollection<Shape>
    {
        internal GroupShapes(IEnumerable<Shape> shapes) { Items.AddRange(shapes); }

        internal override string NameOf(Shape item) => item.Name;

        public ShapeRange Range(object Index) => new ShapeRange(new[] { Item(Index) });
    }
}
