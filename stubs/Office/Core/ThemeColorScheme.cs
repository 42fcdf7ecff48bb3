// Stand-in for Microsoft.Office.Core.ThemeColorScheme: twelve theme colours (RGB as 0xBBGGRR), Office's defaults to start.
using System.Collections;
using System.Linq;

namespace Microsoft.Office.Core
{
    public class ThemeColorScheme : IEnumerable
    {
        internal readonly ThemeColor[] colors =
        {
            new ThemeColor(0x000000, (MsoThemeColorSchemeIndex)1), new ThemeColor(0xFFFFFF, (MsoThemeColorSchemeIndex)2), new ThemeColor(0x7A4744, (MsoThemeColorSchemeIndex)3), new ThemeColor(0xE1ECE7, (MsoThemeColorSchemeIndex)4),
            new ThemeColor(0xC47244, (MsoThemeColorSchemeIndex)5), new ThemeColor(0x317DED, (MsoThemeColorSchemeIndex)6), new ThemeColor(0xA5A5A5, (MsoThemeColorSchemeIndex)7), new ThemeColor(0x00C0FF, (MsoThemeColorSchemeIndex)8),
            new ThemeColor(0xC69B5B, (MsoThemeColorSchemeIndex)9), new ThemeColor(0x47AD70, (MsoThemeColorSchemeIndex)10), new ThemeColor(0xC17805, (MsoThemeColorSchemeIndex)11), new ThemeColor(0x7F3F95, (MsoThemeColorSchemeIndex)12),
        };

        public int Count => colors.Length;

        public ThemeColor Colors(MsoThemeColorSchemeIndex Index) => colors[(int)Index - 1];

        /// <summary>The RGB of a theme colour index used on shapes and text (Text1/Background1/... map to Dark1/Light1/...).</summary>
        public int RgbOf(MsoThemeColorIndex index)
        {
            switch (index)
            {
                case MsoThemeColorIndex.msoThemeColorText1: return colors[0].RGB;
                case MsoThemeColorIndex.msoThemeColorBackground1: return colors[1].RGB;
                case MsoThemeColorIndex.msoThemeColorText2: return colors[2].RGB;
                case MsoThemeColorIndex.msoThemeColorBackground2: return colors[3].RGB;
                default: return colors[(int)index - 1].RGB;
            }
        }

        public IEnumerator GetEnumerator() => colors.GetEnumerator();
    }
}
