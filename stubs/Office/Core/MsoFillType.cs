// Stand-in for Microsoft.Office.Core.MsoFillType (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoFillType
    {
        msoFillMixed = -2,
        msoFillSolid = 1,
        msoFillPatterned = 2,
        msoFillGradient = 3,
        msoFillTextured = 4,
        msoFillBackground = 5,
        msoFillPicture = 6
    }
}
