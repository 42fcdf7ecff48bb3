// Stand-in for Microsoft.Office.Core.MsoFontLanguageIndex.
namespace Microsoft.Office.Core
{
    public enum MsoFontLanguageIndex
    {
        msoThemeLatin = 1,
        msoThemeComplexScript = 2,
        msoThemeEastAsian = 3
    }
}
