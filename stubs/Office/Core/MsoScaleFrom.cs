// Stand-in for Microsoft.Office.Core.MsoScaleFrom (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoScaleFrom
    {
        msoScaleFromTopLeft = 0,
        msoScaleFromMiddle = 1,
        msoScaleFromBottomRight = 2
    }
}
