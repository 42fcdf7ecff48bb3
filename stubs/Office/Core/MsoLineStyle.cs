// Stand-in for Microsoft.Office.Core.MsoLineStyle (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoLineStyle
    {
        msoLineStyleMixed = -2,
        msoLineSingle = 1,
        msoLineThinThin = 2,
        msoLineThinThick = 3,
        msoLineThickThin = 4,
        msoLineThickBetweenThin = 5
    }
}
