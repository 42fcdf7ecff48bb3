// Stand-in for Microsoft.Office.Core.MsoTextUnderlineType (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoTextUnderlineType
    {
        msoUnderlineMixed = -2,
        msoNoUnderline = 0,
        msoUnderlineWords = 1,
        msoUnderlineSingleLine = 2,
        msoUnderlineDoubleLine = 3
    }
}
