// Stand-in for Microsoft.Office.Interop.PowerPoint.ChartData: the chart's data as an Excel workbook in memory.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class ChartData
    {
        private readonly Chart chart;
        private Microsoft.Office.Interop.Excel.Workbook workbook;

        internal ChartData(Chart chart) { this.chart = chart; }

        public bool IsLinked => false;

        /// <summary>The data workbook; its first sheet is the chart's data.</summary>
        public dynamic Workbook => workbook ?? (workbook = new Microsoft.Office.Interop.Excel.Workbook(new Microsoft.Office.Interop.Excel.Application(), chart.Data));

        public void Activate() => _ = Workbook;

        public void ActivateChartDataWindow() => Activate();

        public void BreakLink()
        {
        }
    }
}
