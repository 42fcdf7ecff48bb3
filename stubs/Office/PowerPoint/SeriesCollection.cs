// Stand-in for Microsoft.Office.Interop.PowerPoint.SeriesCollection: one series per data column after the first, 1-based.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class SeriesCollection : IEnumerable
    {
        private readonly Chart chart;
        private readonly Dictionary<int, Series> made = new Dictionary<int, Series>();
        internal readonly HashSet<int> Deleted = new HashSet<int>();

        internal SeriesCollection(Chart chart) { this.chart = chart; }

        private List<int> Columns => (chart.ByRows ? Enumerable.Range(chart.FirstRow + 1, Math.Max(0, chart.LastRow - chart.FirstRow)) : Enumerable.Range(chart.FirstColumn + 1, Math.Max(0, chart.LastColumn - chart.FirstColumn))).Where(c => !Deleted.Contains(c)).ToList();

        public int Count => Columns.Count;

        public Series Item(object Index)
        {
            var cols = Columns;
            int col;
            if (Index is string name)
                col = cols.FirstOrDefault(c => Convert.ToString(chart.ByRows ? chart.Data[c, chart.FirstColumn] : chart.Data[chart.FirstRow, c]) == name);
            else
            {
                int i = Convert.ToInt32(Index);
                col = i >= 1 && i <= cols.Count ? cols[i - 1] : 0;
            }
            if (col == 0)
                throw new System.Runtime.InteropServices.COMException("SeriesCollection: no series " + Index);
            if (!made.TryGetValue(col, out var s))
                made[col] = s = new Series(chart, col);
            return s;
        }

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Series this[object Index] => Item(Index);

        public IEnumerator GetEnumerator() => Enumerable.Range(1, Count).Select(i => Item(i)).ToList().GetEnumerator();
    }
}
