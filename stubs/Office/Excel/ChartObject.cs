// Stand-in for Microsoft.Office.Interop.Excel.ChartObject (a chart embedded in a sheet).
namespace Microsoft.Office.Interop.Excel
{
    public class ChartObject
    {
        public ChartObject() { Chart = new Chart(this, XlChartType.xlColumnClustered); }

        public Chart Chart { get; }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Width { get; set; } = 360;
        public double Height { get; set; } = 216;
    }
}
