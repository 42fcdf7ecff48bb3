// Stand-in for Microsoft.Office.Interop.Excel.ColorFormat.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public class ColorFormat
    {
        public int RGB { get; set; }
        public MsoThemeColorIndex ObjectThemeColor { get; set; } = MsoThemeColorIndex.msoNotThemeColor;
        public float TintAndShade { get; set; }
    }
}
