// Stand-in for Microsoft.Office.Interop.PowerPoint.ChartBorder.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class ChartBorder
    {
        public int Color { get; set; }
        public int LineStyle { get; set; } = 1;
        public int Weight { get; set; } = 2;
    }
}
