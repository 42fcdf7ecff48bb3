// Stand-in for Microsoft.Office.Core.MsoTextDirection (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoTextDirection
    {
        msoTextDirectionMixed = -2,
        msoTextDirectionLeftToRight = 1,
        msoTextDirectionRightToLeft = 2
    }
}
