// Stand-in for Microsoft.Office.Interop.Word.XlAxisType (values the code uses).
namespace Microsoft.Office.Interop.Word
{
    public enum XlAxisType
    {
        xlCategory = 1,
        xlSeriesAxis = 3,
        xlValue = 2
    }
}
