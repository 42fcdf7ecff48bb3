// Stand-in for Microsoft.Office.Interop.PowerPoint.PpPrintOutputType (values the code uses).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpPrintOutputType
    {
        ppPrintOutputSlides = 1
    }
}
