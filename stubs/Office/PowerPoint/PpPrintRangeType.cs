// Stand-in for Microsoft.Office.Interop.PowerPoint.PpPrintRangeType (values the code uses).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpPrintRangeType
    {
        ppPrintAll = 1,
        ppPrintSelection = 2,
        ppPrintCurrent = 3,
        ppPrintSlideRange = 4
    }
}
