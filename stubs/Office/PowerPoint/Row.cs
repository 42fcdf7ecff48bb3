// Stand-in for Microsoft.Office.Interop.PowerPoint.Row.
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Row
    {
        private readonly Table table;
        private readonly int index;

        internal Row(Table table, int index) { this.table = table; this.index = index; }

        public float Height { get => table.RowHeights[index - 1]; set => table.RowHeights[index - 1] = value; }
        public CellRange Cells => new CellRange(table.Grid[index - 1]);

        public void Delete()
        {
            table.Grid.RemoveAt(index - 1);
            table.RowHeights.RemoveAt(index - 1);
        }
    }
}
