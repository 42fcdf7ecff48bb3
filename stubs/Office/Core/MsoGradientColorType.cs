// Stand-in for Microsoft.Office.Core.MsoGradientColorType (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoGradientColorType
    {
        msoGradientColorMixed = -2,
        msoGradientOneColor = 1,
        msoGradientTwoColors = 2,
        msoGradientPresetColors = 3,
        msoGradientMultiColor = 4
    }
}
