// Stand-in for Microsoft.Office.Interop.Excel.Font (cell font; kept per range object).
namespace Microsoft.Office.Interop.Excel
{
    public class Font
    {
        internal Font(object parent) { Parent = parent; }

        public dynamic Parent { get; }
        public object Name { get; set; } = "Calibri";
        public object Size { get; set; } = 11.0;
        public object Bold { get; set; } = false;
        public object Italic { get; set; } = false;
        public object Underline { get; set; } = -4142;
        public object Subscript { get; set; } = false;
        public object Superscript { get; set; } = false;
        public object Color { get; set; } = 0;
    }
}
