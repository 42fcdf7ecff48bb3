// Stand-in for Microsoft.Office.Interop.Excel.ChartGroups: the chart's series grouped by chart type (the stand-in keeps one group).
using System.Collections;

namespace Microsoft.Office.Interop.Excel
{
    public class ChartGroups : IEnumerable
    {
        private readonly Chart chart;

        internal ChartGroups(Chart chart) { this.chart = chart; }

        public int Count => 1;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public ChartGroup this[object Index] => new ChartGroup(chart);

        public IEnumerator GetEnumerator() => new[] { new ChartGroup(chart) }.GetEnumerator();
    }
}
