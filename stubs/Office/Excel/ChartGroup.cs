// Stand-in for Microsoft.Office.Interop.Excel.ChartGroup.
namespace Microsoft.Office.Interop.Excel
{
    public class ChartGroup
    {
        private readonly Chart chart;

        internal ChartGroup(Chart chart) { this.chart = chart; }

        public dynamic SeriesCollection(object Index = null) => chart.SeriesCollection(Index);
    }
}
