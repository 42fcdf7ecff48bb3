// Stand-in for Microsoft.Office.Interop.Excel.TickLabels.
namespace Microsoft.Office.Interop.Excel
{
    public class TickLabels
    {
        public ChartFont Font { get; } = new ChartFont();
        public string NumberFormat { get; set; } = "General";
        public string NumberFormatLocal { get => NumberFormat; set => NumberFormat = value; }
    }
}
