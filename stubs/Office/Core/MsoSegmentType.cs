// Stand-in for Microsoft.Office.Core.MsoSegmentType (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoSegmentType
    {
        msoSegmentLine = 0,
        msoSegmentCurve = 1
    }
}
