// Stand-in for Microsoft.Office.Interop.PowerPoint.XlTickLabelPosition (values the code uses).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum XlTickLabelPosition
    {
        xlTickLabelPositionHigh = -4127,
        xlTickLabelPositionLow = -4134,
        xlTickLabelPositionNextToAxis = 4,
        xlTickLabelPositionNone = -4142
    }
}
