// Stand-in for Microsoft.Office.Interop.PowerPoint.RGBColor.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class RGBColor
    {
        private readonly ThemeColor color;

        internal RGBColor(ThemeColor color) { this.color = color; }

        public int RGB { get => color.RGB; set => color.RGB = value; }
    }
}
