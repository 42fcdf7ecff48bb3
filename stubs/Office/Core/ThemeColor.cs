// Stand-in for Microsoft.Office.Core.ThemeColor.
namespace Microsoft.Office.Core
{
    public class ThemeColor
    {
        internal ThemeColor(int rgb) { RGB = rgb; }

        public int RGB { get; set; }
    }
}
