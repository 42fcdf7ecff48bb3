// Stand-in for Microsoft.Office.Core.MsoShadowStyle (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoShadowStyle
    {
        msoShadowStyleMixed = -2,
        msoShadowStyleInnerShadow = 1,
        msoShadowStyleOuterShadow = 2
    }
}
