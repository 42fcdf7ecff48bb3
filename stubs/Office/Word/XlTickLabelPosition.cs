// Stand-in for Microsoft.Office.Interop.Word.XlTickLabelPosition (values the code uses).
namespace Microsoft.Office.Interop.Word
{
    public enum XlTickLabelPosition
    {
        xlTickLabelPositionHigh = -4127,
        xlTickLabelPositionLow = -4134,
        xlTickLabelPositionNextToAxis = 4,
        xlTickLabelPositionNone = -4142
    }
}
