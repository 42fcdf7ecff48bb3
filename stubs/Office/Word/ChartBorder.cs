// Stand-in for Microsoft.Office.Interop.Word.ChartBorder.
namespace Microsoft.Office.Interop.Word
{
    public class ChartBorder
    {
        public int Color { get; set; }
        public int LineStyle { get; set; } = 1;
        public int Weight { get; set; } = 2;
    }
}
