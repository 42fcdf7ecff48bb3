// Stand-in for Microsoft.Office.Core.MsoGradientStyle (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoGradientStyle
    {
        msoGradientMixed = -2,
        msoGradientHorizontal = 1,
        msoGradientVertical = 2,
        msoGradientDiagonalUp = 3,
        msoGradientDiagonalDown = 4,
        msoGradientFromCorner = 5,
        msoGradientFromTitle = 6,
        msoGradientFromCenter = 7
    }
}
