// Stand-in for Microsoft.Office.Interop.Excel.Font (cell font; kept per range object).
namespace Microsoft.Office.Interop.Excel
{
    public class Font
    {
        internal Font(object parent) { Parent = parent; }

        public dynamic Parent { get; }
        public dynamic Name { get; set; } = "Calibri";
        public dynamic Size { get; set; } = 11.0;
        public dynamic Bold { get; set; } = false;
        public dynamic Italic { get; set; } = false;
        public dynamic Underline { get; set; } = -4142;
        public dynamic Subscript { get; set; } = false;
        public dynamic Superscript { get; set; } = false;
        public dynamic Color { get; set; } = 0;
    }
}
