/*
 * Wraps a color stored as a lowercase string: either an HTML color, or a theme reference of the
 * form index:brightness:alpha, optionally followed by '!' and more text. The Color property
 * resolves the string against the current theme each time it is read. Equality and hashing compare
 * only the string, so two values that resolve to the same RGB are still unequal when their text
 * differs.
 */
using telteZo.Helpers;
using Microsoft.Office.Core;
using System;
using System.Drawing;
using System.Linq;

namespace telteZo.Modules.TimelineWizard
{
    public class TimelineColor
    {
        // Properties
        public Color Color
        {
            get
            {
                // A null or blank value resolves to white.
                if (string.IsNullOrWhiteSpace(Value))
                {
                    return Color.White;
                }

                // Only the text before the first '!' is used to find the color.
                string[] values = Value.Split('!');
                var color = values.First();

                // Check if it a HTML value
                if (ColorHelpers.IsHtml(color))
                {
                    return ColorHelpers.FromHtml(color);
                }
                else
                {
                    // Theme color format: <MsoThemeColorIndex>:<brightness>:<alpha>
                    var themeColors = PowerPointHelpers.GetThemeColors();
                    var colors = color.Split(':');
                    // The index part must be an integer; int.Parse throws on anything else.
                    var index = (MsoThemeColorIndex)int.Parse(colors[0]);
                    float brightness = 0;
                    if (colors.Length > 1 && colors[1].Length > 0)
                    {
                        brightness = FileHelpers.ParseFloat(colors[1], 0);
                    }
                    if (colors.Length > 2 && colors[2].Length > 0)
                    {
                        var alpha = FileHelpers.ParseFloat(colors[2], 0);
                    }

                    int rgbColor;
                    // With no brightness, the raw theme RGB is used; otherwise brightness is
                    // applied to it.
                    if (brightness == 0)
                    {
                        rgbColor = themeColors[index];
                    }
                    else
                    {
                        rgbColor = ColorHelpers.ApplyBrightnessToRGB(themeColors[index], brightness);
                    }

                    return ColorHelpers.FromRgb(rgbColor);
                }
            }
        }
        public string Value { get; private set; }
        public string Description { get; set; }
        public bool BeginGroup { get; set; }

        // Constructor
        public TimelineColor(string value)
        {
            // Lowercasing makes Equals ignore letter case; a null value throws here.
            this.Value = value.ToLowerInvariant();
        }

        public TimelineColor(Color color)
        {
            this.Value = ColorHelpers.ToHtml(ColorHelpers.ToRgb(color));
        }

        // Override
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            TimelineColor p = obj as TimelineColor;
            // An object that is not a TimelineColor becomes null and compares unequal.
            return Equals(p);
        }

        public bool Equals(TimelineColor color)
        {
            if (color == null) return false;
            return color.Value == this.Value;
        }

        public override int GetHashCode()
        {
            // Hashes the same string Equals compares, so equal colors hash alike.
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
