// Stand-in for Microsoft.Office.Core.MsoArrowheadLength (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoArrowheadLength
    {
        msoArrowheadLengthMixed = -2,
        msoArrowheadShort = 1,
        msoArrowheadLengthMedium = 2,
        msoArrowheadLong = 3
    }
}
