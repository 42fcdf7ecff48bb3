// Stand-in for Microsoft.Office.Core.MsoTextCaps (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoTextCaps
    {
        msoCapsMixed = -2,
        msoNoCaps = 0,
        msoSmallCaps = 1,
        msoAllCaps = 2
    }
}
