// Stand-in for Microsoft.Office.Core.MsoAlignCmd (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoAlignCmd
    {
        msoAlignLefts = 0,
        msoAlignCenters = 1,
        msoAlignRights = 2,
        msoAlignTops = 3,
        msoAlignMiddles = 4,
        msoAlignBottoms = 5
    }
}
