// Stand-in for Microsoft.Office.Interop.PowerPoint.Placeholders.
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Placeholders : ComCollection<Shape>
    {
        internal Placeholders(IEnumerable<Shape> shapes) { Items.AddRange(shapes); }
    }
}
