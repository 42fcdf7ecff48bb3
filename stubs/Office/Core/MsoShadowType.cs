// Stand-in for Microsoft.Office.Core.MsoShadowType (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoShadowType
    {
        msoShadowMixed = -2,
        msoShadow1 = 1
    }
}
