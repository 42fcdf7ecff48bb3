// Stand-in for Microsoft.Office.Interop.PowerPoint.PpFixedFormatType (values the code uses).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpFixedFormatType
    {
        ppFixedFormatTypeXPS = 1,
        ppFixedFormatTypePDF = 2
    }
}
