// Stand-in for Microsoft.Office.Interop.Excel.XlPattern (values the code uses).
namespace Microsoft.Office.Interop.Excel
{
    public enum XlPattern
    {
        xlPatternChecker = 9,
        xlPatternCrissCross = 16,
        xlPatternDown = -4121,
        xlPatternGray16 = 17,
        xlPatternGray25 = -4124,
        xlPatternGray50 = -4125,
        xlPatternGray75 = -4126,
        xlPatternGray8 = 18,
        xlPatternGrid = 15,
        xlPatternHorizontal = -4128,
        xlPatternLightDown = 13,
        xlPatternLightHorizontal = 11,
        xlPatternLightUp = 14,
        xlPatternLightVertical = 12,
        xlPatternSemiGray75 = 10,
        xlPatternUp = -4162,
        xlPatternVertical = -4166
    }
}
