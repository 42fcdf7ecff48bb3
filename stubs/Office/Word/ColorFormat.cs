// Stand-in for Microsoft.Office.Interop.Word.ColorFormat.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public class ColorFormat
    {
        public int RGB { get; set; }
        public MsoThemeColorIndex ObjectThemeColor { get; set; } = MsoThemeColorIndex.msoNotThemeColor;
        public float TintAndShade { get; set; }
    }
}
