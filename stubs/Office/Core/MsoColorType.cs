// Stand-in for Microsoft.Office.Core.MsoColorType (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoColorType
    {
        msoColorTypeMixed = -2,
        msoColorTypeRGB = 1,
        msoColorTypeScheme = 2,
        msoColorTypeCMYK = 3,
        msoColorTypeCMS = 4,
        msoColorTypeInk = 5
    }
}
