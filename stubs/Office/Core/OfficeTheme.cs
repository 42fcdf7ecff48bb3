// Stand-in for Microsoft.Office.Core.OfficeTheme: the colours and fonts of a design.
namespace Microsoft.Office.Core
{
    public class OfficeTheme
    {
        public ThemeColorScheme ThemeColorScheme { get; } = new ThemeColorScheme();
        public ThemeFontScheme ThemeFontScheme { get; } = new ThemeFontScheme();
    }
}
