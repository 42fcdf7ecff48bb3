// Stand-in for Microsoft.Office.Interop.Excel.XlReferenceStyle.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlReferenceStyle
    {
        xlA1 = 1,
        xlR1C1 = -4150
    }
}
