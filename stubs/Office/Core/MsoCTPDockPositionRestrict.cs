// Stand-in for Microsoft.Office.Core.MsoCTPDockPositionRestrict.
namespace Microsoft.Office.Core
{
    public enum MsoCTPDockPositionRestrict
    {
        msoCTPDockPositionRestrictNone = 0,
        msoCTPDockPositionRestrictNoChange = 1,
        msoCTPDockPositionRestrictNoHorizontal = 2,
        msoCTPDockPositionRestrictNoVertical = 3
    }
}
