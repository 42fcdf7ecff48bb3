// Stand-in for Microsoft.Office.Interop.Excel.Constants (values the code uses).
namespace Microsoft.Office.Interop.Excel
{
    public enum Constants
    {
        xlBar = 2,
        xlColumn = 3
    }
}
