// Stand-in for Microsoft.Office.Core.MsoArrowheadWidth (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoArrowheadWidth
    {
        msoArrowheadWidthMixed = -2,
        msoArrowheadNarrow = 1,
        msoArrowheadWidthMedium = 2,
        msoArrowheadWide = 3
    }
}
