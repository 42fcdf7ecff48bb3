// Stand-in for Microsoft.Office.Core.MsoConnectorType (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoConnectorType
    {
        msoConnectorTypeMixed = -2,
        msoConnectorStraight = 1,
        msoConnectorElbow = 2,
        msoConnectorCurve = 3
    }
}
