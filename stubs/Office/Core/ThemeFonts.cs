// Stand-in for Microsoft.Office.Core.ThemeFonts: the Latin font of a theme font set, as Item(msoThemeLatin).
namespace Microsoft.Office.Core
{
    public class ThemeFonts
    {
        private readonly ThemeFont latin;

        internal ThemeFonts(string name) { latin = new ThemeFont { Name = name }; }

        public ThemeFont Item(MsoFontLanguageIndex Index) => latin;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public ThemeFont this[MsoFontLanguageIndex Index] => latin;
    }
}
