using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using Microsoft.Office.Core;

namespace telteZo.Helpers
{
    public static class ColorExtensions
    {
        /// <summary>
        /// The complementary colour (each channel 255 minus its value), alpha kept.
        /// </summary>
        public static Color Invert(this Color color)
        {
            return Color.FromArgb(color.A, 255 - color.R, 255 - color.G, 255 - color.B);
        }

        /// <summary>
        /// The RGB of a colour XML value (see <see cref="ColorHelpers"/>): an HTML colour or a theme
        /// colour index looked up in <paramref name="themeColors"/>, then its brightness and its
        /// tint or shade applied. -1 when the value names neither.
        /// </summary>
        public static int XmlToRgb(this string xml, Dictionary<MsoThemeColorIndex, int> themeColors)
        {
            var parts = (xml ?? "").Trim().Split(':');
            int rgb;
            if (parts[0].IsHtml())
            {
                rgb = parts[0].ToRgb();
            }
            else if (!int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out var index)
                || themeColors == null || !themeColors.TryGetValue((MsoThemeColorIndex)index, out rgb))
            {
                return -1;
            }

            if (parts.Length > 1 && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var brightness) && brightness != 0f)
            {
                rgb = ColorHelpers.ApplyBrightnessToRGB(rgb, brightness);
            }

            if (parts.Length > 2 && float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var tintAndShade) && tintAndShade != 0f)
            {
                rgb = ColorHelpers.ApplyTintAndShadeToColor(rgb.FromRgb(), tintAndShade).ToRgb();
            }

            return rgb;
        }
    }
}
