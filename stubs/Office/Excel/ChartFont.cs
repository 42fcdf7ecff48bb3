// Stand-in for Microsoft.Office.Interop.Excel.ChartFont.
namespace Microsoft.Office.Interop.Excel
{
    public class ChartFont
    {
        public string Name { get; set; } = "Calibri";
        public double Size { get; set; } = 10;
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public object Underline { get; set; } = -4142;
        public int Color { get; set; }
        public bool Subscript { get; set; }
        public bool Superscript { get; set; }
    }
}
