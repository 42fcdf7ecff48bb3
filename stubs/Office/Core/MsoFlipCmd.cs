// Stand-in for Microsoft.Office.Core.MsoFlipCmd (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoFlipCmd
    {
        msoFlipHorizontal = 0,
        msoFlipVertical = 1
    }
}
