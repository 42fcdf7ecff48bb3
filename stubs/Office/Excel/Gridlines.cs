// Stand-in for Microsoft.Office.Interop.Excel.Gridlines.
namespace Microsoft.Office.Interop.Excel
{
    public class Gridlines
    {
        public ChartFormat Format { get; } = new ChartFormat();
    }
}
