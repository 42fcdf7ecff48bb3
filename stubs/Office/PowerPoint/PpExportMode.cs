// Stand-in for Microsoft.Office.Interop.PowerPoint.PpExportMode (values the code uses).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpExportMode
    {
        ppRelativeToSlide = 1,
        ppClipRelativeToSlide = 2,
        ppScaleToFit = 3,
        ppScaleXY = 4
    }
}
