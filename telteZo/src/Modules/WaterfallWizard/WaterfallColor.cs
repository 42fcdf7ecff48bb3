/*
 * Wraps a color string used by the waterfall. Equality and hashing depend only on Value, so
 * instances with different Description or Contrast compare equal. Color is converted from Value on
 * every read.
 */
using System.Drawing;
using telteZo.Core;
using telteZo.Helpers;

namespace telteZo.Modules.WaterfallWizard
{
    public class WaterfallColor
    {
        public Color Color => WaterfallHelpers.ToColor(Value);

        public string Value { get; }

        public string Description { get; set; }
        
        public bool BeginGroup { get; set; }
        
        public string Contrast { get; set; }

        public WaterfallColor(string value, string contrast = "")
        {
            Value = value;
            Contrast = contrast;
        }

        /// <summary>
        /// Builds Value from the RGB form of the color. Contrast stays null here, unlike the ""
        /// default of the string constructor.
        /// </summary>
        public WaterfallColor(Color color)
        {
            Value = ColorHelpers.ToHtml(ColorHelpers.ToRgb(color));
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // An object of another type becomes null through the cast and yields false.
            return Equals(obj as WaterfallColor);
        }

        public bool Equals(WaterfallColor color)
        {
            if (color == null)
            {
                return false;
            }

            // String == is an ordinal, case-sensitive comparison, so "#FFFFFF" and "#ffffff" are
            // not equal.
            return color.Value == Value;
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
