// Stand-in for Microsoft.Office.Core.MsoBaselineAlignment (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoBaselineAlignment
    {
        msoBaselineAlignMixed = -2,
        msoBaselineAlignBaseline = 1,
        msoBaselineAlignTop = 2,
        msoBaselineAlignCenter = 3,
        msoBaselineAlignFarEast50 = 4,
        msoBaselineAlignAuto = 5
    }
}
