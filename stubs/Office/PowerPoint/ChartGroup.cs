// Stand-in for Microsoft.Office.Interop.PowerPoint.ChartGroup.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class ChartGroup
    {
        private readonly Chart chart;

        internal ChartGroup(Chart chart) { this.chart = chart; }

        public dynamic SeriesCollection(object Index = null) => chart.SeriesCollection(Index);
    }
}
