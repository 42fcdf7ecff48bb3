// Stand-in for Microsoft.Office.Interop.Excel.ChartFont (its values are variants, as the chart object model gives them).
namespace Microsoft.Office.Interop.Excel
{
    public class ChartFont
    {
        public dynamic Name { get; set; } = "Calibri";
        public dynamic Size { get; set; } = 10.0;
        public dynamic Bold { get; set; } = false;
        public dynamic Italic { get; set; } = false;
        public dynamic Underline { get; set; } = -4142;
        public dynamic Color { get; set; } = 0;
        public dynamic Subscript { get; set; } = false;
        public dynamic Superscript { get; set; } = false;
    }
}
