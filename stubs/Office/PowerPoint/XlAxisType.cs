// Stand-in for Microsoft.Office.Interop.PowerPoint.XlAxisType (values the code uses).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum XlAxisType
    {
        xlCategory = 1,
        xlSeriesAxis = 3,
        xlValue = 2
    }
}
