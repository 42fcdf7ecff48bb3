// Stand-in for Microsoft.Office.Core.MsoPresetGradientType (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoPresetGradientType
    {
        msoPresetGradientMixed = -2,
        msoGradientEarlySunset = 1
    }
}
