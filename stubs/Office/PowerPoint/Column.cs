// Stand-in for Microsoft.Office.Interop.PowerPoint.Column.
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Column
    {
        private readonly Table table;
        private readonly int index;

        internal Column(Table table, int index) { this.table = table; this.index = index; }

        public float Width { get => table.ColumnWidths[index - 1]; set => table.ColumnWidths[index - 1] = value; }
        public CellRange Cells => new CellRange(table.Grid.Select(r => r[index - 1]));

        public void Delete()
        {
            foreach (var r in table.Grid)
                r.RemoveAt(index - 1);
            table.ColumnWidths.RemoveAt(index - 1);
        }
    }
}
