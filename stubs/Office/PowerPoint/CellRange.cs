// Stand-in for Microsoft.Office.Interop.PowerPoint.CellRange.
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class CellRange : ComCollection<Cell>
    {
        internal CellRange(IEnumerable<Cell> cells) { Items.AddRange(cells); }
    }
}
