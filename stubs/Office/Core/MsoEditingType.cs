// Stand-in for Microsoft.Office.Core.MsoEditingType (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoEditingType
    {
        msoEditingAuto = 0,
        msoEditingCorner = 1,
        msoEditingSmooth = 2,
        msoEditingSymmetric = 3
    }
}
