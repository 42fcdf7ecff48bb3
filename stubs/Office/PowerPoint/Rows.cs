// Stand-in for Microsoft.Office.Interop.PowerPoint.Rows.
using System.Collections;
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Rows : IEnumerable
    {
        private readonly Table table;

        internal Rows(Table table) { this.table = table; }

        public int Count => table.Grid.Count;

        /// <summary>
        /// No range check here, unlike PowerPoint, which throws for a bad index; the Row fails only
        /// when used.
        /// </summary>
        public Row Item(int Index) => new Row(table, Index);

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Row this[int Index] => Item(Index);

        public Row Add(int BeforeRow = -1)
        {
            int i = BeforeRow < 1 ? Count : BeforeRow - 1;
            table.InsertRow(i);
            return Item(i + 1);
        }

        public IEnumerator GetEnumerator() => Enumerable.Range(1, Count).Select(Item).GetEnumerator();
    }
}
