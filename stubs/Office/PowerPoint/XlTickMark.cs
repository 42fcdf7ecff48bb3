// Stand-in for Microsoft.Office.Interop.PowerPoint.XlTickMark (values the code uses).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum XlTickMark
    {
        xlTickMarkCross = 4,
        xlTickMarkInside = 2,
        xlTickMarkNone = -4142,
        xlTickMarkOutside = 3
    }
}
