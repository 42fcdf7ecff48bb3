// Stand-in for Microsoft.Office.Interop.Excel.XlAxisGroup (values the code uses).
namespace Microsoft.Office.Interop.Excel
{
    public enum XlAxisGroup
    {
        xlPrimary = 1,
        xlSecondary = 2
    }
}
