// Stand-in for Microsoft.Office.Core.MsoAutoSize (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoAutoSize
    {
        msoAutoSizeMixed = -2,
        msoAutoSizeNone = 0,
        msoAutoSizeShapeToFitText = 1,
        msoAutoSizeTextToFitShape = 2
    }
}
