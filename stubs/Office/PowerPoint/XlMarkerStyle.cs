// Stand-in for Microsoft.Office.Interop.PowerPoint.XlMarkerStyle (values the code uses).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum XlMarkerStyle
    {
        xlMarkerStyleAutomatic = -4105,
        xlMarkerStyleNone = -4142
    }
}
