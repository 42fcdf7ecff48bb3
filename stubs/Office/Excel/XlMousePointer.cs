// Stand-in for Microsoft.Office.Interop.Excel.XlMousePointer (values the code uses).
namespace Microsoft.Office.Interop.Excel
{
    public enum XlMousePointer
    {
        xlDefault = -4143,
        xlWait = 2
    }
}
