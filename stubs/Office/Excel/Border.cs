// Stand-in for Microsoft.Office.Interop.Excel.Border.
namespace Microsoft.Office.Interop.Excel
{
    public class Border
    {
        public dynamic Color { get; set; } = 0;
        public object LineStyle { get; set; } = 1;
        public object Weight { get; set; } = 2;
    }
}
