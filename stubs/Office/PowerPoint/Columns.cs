// Stand-in for Microsoft.Office.Interop.PowerPoint.Columns.
using System.Collections;
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Columns : IEnumerable
    {
        private readonly Table table;

        internal Columns(Table table) { this.table = table; }

        public int Count => table.ColumnWidths.Count;

        public Column Item(int Index) => new Column(table, Index);

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Column this[int Index] => Item(Index);

        public Column Add(int BeforeColumn = -1)
        {
            int i = BeforeColumn < 1 ? Count : BeforeColumn - 1;
            table.InsertColumn(i);
            return Item(i + 1);
        }

        public IEnumerator GetEnumerator() => Enumerable.Range(1, Count).Select(Item).GetEnumerator();
    }
}
