// Stand-in for Microsoft.Office.Interop.PowerPoint.ColorScheme: the legacy eight-colour scheme, read from the theme colours.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ColorScheme
    {
        private readonly ThemeColorScheme theme;

        internal ColorScheme(ThemeColorScheme theme) { this.theme = theme; }

        public int Count => 8;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public RGBColor this[PpColorSchemeIndex SchemeColor] => Colors(SchemeColor);

        public RGBColor Colors(PpColorSchemeIndex SchemeColor)
        {
            MsoThemeColorSchemeIndex i;
            switch (SchemeColor)
            {
                case PpColorSchemeIndex.ppBackground: i = MsoThemeColorSchemeIndex.msoThemeLight1; break;
                case PpColorSchemeIndex.ppForeground: i = MsoThemeColorSchemeIndex.msoThemeDark1; break;
                case PpColorSchemeIndex.ppShadow: i = MsoThemeColorSchemeIndex.msoThemeLight2; break;
                case PpColorSchemeIndex.ppTitle: i = MsoThemeColorSchemeIndex.msoThemeDark2; break;
                case PpColorSchemeIndex.ppFill: i = MsoThemeColorSchemeIndex.msoThemeAccent1; break;
                case PpColorSchemeIndex.ppAccent1: i = MsoThemeColorSchemeIndex.msoThemeAccent2; break;
                case PpColorSchemeIndex.ppAccent2: i = MsoThemeColorSchemeIndex.msoThemeHyperlink; break;
                default: i = MsoThemeColorSchemeIndex.msoThemeFollowedHyperlink; break;
            }
            return new RGBColor(theme.Colors(i));
        }
    }
}
