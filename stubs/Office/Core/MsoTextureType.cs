// Stand-in for Microsoft.Office.Core.MsoTextureType (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoTextureType
    {
        msoTextureTypeMixed = -2,
        msoTexturePreset = 1,
        msoTextureUserDefined = 2
    }
}
