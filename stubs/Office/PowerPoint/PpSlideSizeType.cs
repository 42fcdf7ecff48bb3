// Stand-in for Microsoft.Office.Interop.PowerPoint.PpSlideSizeType (values the code uses).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpSlideSizeType
    {
        ppSlideSizeOnScreen = 1,
        ppSlideSizeCustom = 7,
        ppSlideSizeOnScreen16x9 = 15
    }
}
