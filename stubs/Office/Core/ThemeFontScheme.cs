// Stand-in for Microsoft.Office.Core.ThemeFontScheme: the theme's heading (major) and body (minor) fonts.
namespace Microsoft.Office.Core
{
    public class ThemeFontScheme
    {
        public ThemeFonts MajorFont { get; } = new ThemeFonts("Calibri Light");
        public ThemeFonts MinorFont { get; } = new ThemeFonts("Calibri");
    }
}
