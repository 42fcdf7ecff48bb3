// Stand-in for Microsoft.Office.Interop.PowerPoint.PpPrintHandoutOrder (values the code uses).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpPrintHandoutOrder
    {
        ppPrintHandoutVerticalFirst = 1,
        ppPrintHandoutHorizontalFirst = 2
    }
}
