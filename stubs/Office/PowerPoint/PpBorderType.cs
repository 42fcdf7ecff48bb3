// Stand-in for Microsoft.Office.Interop.PowerPoint.PpBorderType (values the code uses).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpBorderType
    {
        ppBorderTop = 1,
        ppBorderLeft = 2,
        ppBorderBottom = 3,
        ppBorderRight = 4,
        ppBorderDiagonalDown = 5,
        ppBorderDiagonalUp = 6
    }
}
