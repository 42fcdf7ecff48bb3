// Stand-in for Microsoft.Office.Interop.Word.XlMarkerStyle (values the code uses).
namespace Microsoft.Office.Interop.Word
{
    public enum XlMarkerStyle
    {
        xlMarkerStyleAutomatic = -4105,
        xlMarkerStyleNone = -4142
    }
}
