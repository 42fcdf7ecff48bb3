// Stand-in for Microsoft.Office.Interop.Excel.Window.
namespace Microsoft.Office.Interop.Excel
{
    public class Window
    {
        public bool FreezePanes { get; set; }
        public int SplitRow { get; set; }
        public int SplitColumn { get; set; }
    }
}
