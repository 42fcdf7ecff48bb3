// Stand-in for Microsoft.Office.Interop.PowerPoint.ChartGroup: the series of one chart type with their bar gaps and pie/doughnut angles (kept on the chart).
namespace Microsoft.Office.Interop.PowerPoint
{
    public class ChartGroup
    {
        private readonly Chart chart;

        internal ChartGroup(Chart chart) { this.chart = chart; }

        public int GapWidth { get => chart.GapWidth; set => chart.GapWidth = value; }
        public int Overlap { get => chart.Overlap; set => chart.Overlap = value; }
        public int DoughnutHoleSize { get => chart.DoughnutHoleSize; set => chart.DoughnutHoleSize = value; }
        public int FirstSliceAngle { get => chart.FirstSliceAngle; set => chart.FirstSliceAngle = value; }

        public dynamic SeriesCollection(object Index = null) => chart.SeriesCollection(Index);
    }
}
