// Stand-in for Microsoft.Office.Interop.PowerPoint.PpSelectionType (values the code uses).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpSelectionType
    {
        ppSelectionNone = 0,
        ppSelectionSlides = 1,
        ppSelectionShapes = 2,
        ppSelectionText = 3
    }
}
