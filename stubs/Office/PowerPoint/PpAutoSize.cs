// Stand-in for Microsoft.Office.Interop.PowerPoint.PpAutoSize (values the code uses).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpAutoSize
    {
        ppAutoSizeMixed = -2,
        ppAutoSizeNone = 0,
        ppAutoSizeShapeToFitText = 1
    }
}
