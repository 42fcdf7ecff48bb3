// Stand-in for Microsoft.Office.Core.ThemeColor.
namespace Microsoft.Office.Core
{
    public class ThemeColor
    {
        internal ThemeColor(int rgb, MsoThemeColorSchemeIndex index) { RGB = rgb; ThemeColorSchemeIndex = index; }

        public MsoThemeColorSchemeIndex ThemeColorSchemeIndex { get; }

        public int RGB { get; set; }
    }
}
