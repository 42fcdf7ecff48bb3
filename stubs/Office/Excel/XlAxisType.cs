// Stand-in for Microsoft.Office.Interop.Excel.XlAxisType (values the code uses).
namespace Microsoft.Office.Interop.Excel
{
    public enum XlAxisType
    {
        xlCategory = 1,
        xlSeriesAxis = 3,
        xlValue = 2
    }
}
