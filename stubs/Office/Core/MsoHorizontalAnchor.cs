// Stand-in for Microsoft.Office.Core.MsoHorizontalAnchor (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoHorizontalAnchor
    {
        msoHorizontalAnchorMixed = -2,
        msoAnchorNone = 1,
        msoAnchorCenter = 2
    }
}
