// Stand-in for Microsoft.Office.Interop.Word.ChartGroup.
namespace Microsoft.Office.Interop.Word
{
    public class ChartGroup
    {
        private readonly Chart chart;

        internal ChartGroup(Chart chart) { this.chart = chart; }

        public dynamic SeriesCollection(object Index = null) => chart.SeriesCollection(Index);
    }
}
