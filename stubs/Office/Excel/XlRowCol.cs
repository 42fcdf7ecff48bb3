// Stand-in for Microsoft.Office.Interop.Excel.XlRowCol (values the code uses).
namespace Microsoft.Office.Interop.Excel
{
    public enum XlRowCol
    {
        xlColumns = 2,
        xlRows = 1
    }
}
