// Stand-in for Microsoft.Office.Interop.Excel.XlMarkerStyle (values the code uses).
namespace Microsoft.Office.Interop.Excel
{
    public enum XlMarkerStyle
    {
        xlMarkerStyleAutomatic = -4105,
        xlMarkerStyleNone = -4142
    }
}
