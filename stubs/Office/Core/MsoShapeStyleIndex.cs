// Stand-in for Microsoft.Office.Core.MsoShapeStyleIndex (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoShapeStyleIndex
    {
        msoShapeStyleMixed = -2,
        msoShapeStyleNotAPreset = 0,
        msoShapeStylePreset1 = 1,
        msoLineStylePreset1 = 10001
    }
}
