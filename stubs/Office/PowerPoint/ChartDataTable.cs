// Stand-in for Microsoft.Office.Interop.PowerPoint.DataTable (the chart data table under the plot; named ChartDataTable: System.Data.DataTable is used beside this namespace).
namespace Microsoft.Office.Interop.PowerPoint
{
    public class ChartDataTable
    {
        public bool ShowLegendKey { get; set; }
        public ChartFormat Format { get; } = new ChartFormat();
    }
}
