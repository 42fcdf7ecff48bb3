// Stand-in for Microsoft.Office.Interop.Word.XlTickMark (values the code uses).
namespace Microsoft.Office.Interop.Word
{
    public enum XlTickMark
    {
        xlTickMarkCross = 4,
        xlTickMarkInside = 2,
        xlTickMarkNone = -4142,
        xlTickMarkOutside = 3
    }
}
