// Stand-in for Microsoft.Office.Interop.Excel.Interior.
namespace Microsoft.Office.Interop.Excel
{
    public class Interior
    {
        public dynamic Color { get; set; } = 0xFFFFFF;
        public object ColorIndex { get; set; } = -4142;
        public object Pattern { get; set; }
    }
}
