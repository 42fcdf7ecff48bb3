// Stand-in for Microsoft.Office.Interop.Excel.LegendEntries: one entry per series, 1-based.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public class LegendEntries
    {
        private static readonly Dictionary<object, LegendEntry> entries = new Dictionary<object, LegendEntry>();
        private readonly Chart chart;

        internal LegendEntries(Chart chart) { this.chart = chart; }

        public int Count => chart.SeriesCollectionItems.Count;

        public LegendEntry Item(int Index)
        {
            var series = chart.SeriesCollectionItems.Item(Index);
            if (!entries.TryGetValue(series, out var e))
                entries[series] = e = new LegendEntry(series);
            return e;
        }
    }
}
