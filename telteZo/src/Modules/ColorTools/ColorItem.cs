using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using telteZo.Helpers;
using Microsoft.Office.Core;

namespace telteZo.Modules.ColorTools
{
    /// <summary>
    /// A class to encapsulate Color(Theme)ColorItems with corresponding XML values
    /// </summary>
    public class ColorItem
    {
        /// <summary>
        /// Color of the item
        /// </summary>
        public Color Color { get; set; }
        /// <summary>
        /// Name of the item
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Begin group in ListBox or Menu Bar
        /// </summary>
        public bool BeginGroup { get; set; }
        /// <summary>
        /// This item is the "custom color" picker
        /// </summary>
        public bool ColorPicker { get; set; }
        /// <summary>
        /// The theme color, 0 if theme color is not used
        /// </summary>
        public MsoThemeColorIndex ThemeColorIndex { get; set; }
        /// <summary>
        /// Brightness value
        /// </summary>
        public float Brightness { get; set; }
        /// <summary>
        /// (1.0-Tint-Shade) value
        /// </summary>
        public float TintAndShade { get; set; }
        /// <summary>
        /// The original XML value used for this color
        /// </summary>
        public string XmlValue { get; set; }

        /// <summary>
        /// The new XML value that represents the color of this ColorItem
        /// </summary>
        public string NewXmlValue
        {
            get
            {
                // Keep only the base colour and rebuild the suffix from the current Brightness and
                // TintAndShade. XmlValue must be set, so this needs an item built from a stored
                // value.
                string xmlValue = XmlValue.Split(':').First();
                //add brightness/tintAndShade if defined
                if (Brightness != 0f) xmlValue += ":" + Brightness.ToString(CultureInfo.InvariantCulture);
                if (TintAndShade != 0f)
                {
                    // With only a tint, add an extra ":" so the tint lands in the third slot. For
                    // example, "5" becomes "5::0.25", while with brightness it becomes
                    // "5:0.2:0.25".
                    if (!xmlValue.Contains(":")) xmlValue += ":";
                    xmlValue += ":" + TintAndShade.ToString(CultureInfo.InvariantCulture);
                }
                return xmlValue;
            }
        }

        /// <summary>
        /// A simpler constructor to create a menu-separator or "custom color" picker
        /// </summary>
        /// <param name="name">Name of the menu-entry</param>
        /// <param name="colorPicker">This item launches the "custom color" picker</param>
        /// <param name="beginGroup">Start a new group in a ListBox or Menu Bar</param>
        public ColorItem(string name, bool colorPicker, bool beginGroup)
        {
            Name = name;
            ColorPicker = colorPicker;
            BeginGroup = beginGroup;
        }

        /// <summary>
        /// Used to create a ColorItem from XML value
        /// </summary>
        /// <param name="color">The XML color for the item</param>
        /// <param name="themeColors">The color theme to use to determine the real color value</param>
        /// <param name="name">An optional name for the item</param>
        public ColorItem(string color, Dictionary<MsoThemeColorIndex, int> themeColors, string name = null)
        {
            // Lowercase the value so Equals, which compares XmlValue, treats "#FF0000" and
            // "#ff0000" as the same colour.
            XmlValue = color.ToLowerInvariant();
            if (!string.IsNullOrWhiteSpace(name)) Name = name;

            string[] colorParts = XmlValue.Split(':');
            if (XmlValue.StartsWith("#"))
            {
                Color = ColorHelpers.FromHtml(colorParts[0]);
            }
            else
            {
                // Any value not starting with "#" must be an integer theme index. int.Parse throws
                // otherwise, and the lookup below throws if themeColors lacks that index.
                ThemeColorIndex = (MsoThemeColorIndex)int.Parse(colorParts[0]);
                Color = ColorHelpers.FromRgb(themeColors[ThemeColorIndex]);                   
            }
            // Empty parts are skipped, so "5::0.3" sets only the tint and leaves brightness at 0.
            if (colorParts.Length > 1 && colorParts[1].Length > 0) Brightness = FileHelpers.ParseFloat(colorParts[1], 0f);
            if (colorParts.Length > 2 && colorParts[2].Length > 0) TintAndShade = FileHelpers.ParseFloat(colorParts[2], 0f);
            //apply them if defined
            if (TintAndShade != 0f) Color = ColorHelpers.ApplyTintAndShadeToColor(Color, TintAndShade);
            if (Brightness != 0f) Color = ColorHelpers.ApplyBrightnessToColor(Color, Brightness);
        }

        /// <summary>
        /// To string
        /// </summary>
        /// <returns>String</returns>
        public override string ToString()
        {
            if (Name != null) return Name;
            // Theme colours show their resource name, looked up by the enum member name.
            if ((int)ThemeColorIndex > 0) return Resources.Modules.DesignChecker.Model.ResourceManager.GetString(ThemeColorIndex.ToString());

            // Only the base hex part is shown; the displayed RGB is the unmodified colour, not the
            // one with brightness or tint applied.
            string html = XmlValue.Split(':').First();
            var col = ColorHelpers.FromHtml(html);
            return $"{html} ({col.R}/{col.G}/{col.B})";
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="obj">An object to compare with</param>
        /// <returns>True if object is equal</returns>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            var other = obj as ColorItem;
            if (other == null) return false;
            return other.XmlValue == XmlValue;
        }
        /// <summary>
        /// Get hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Overflow wraps around instead of throwing.
            unchecked
            {
                int hash = 13;
                hash = (hash * 7) + ColorPicker.GetHashCode();
                if (XmlValue != null)
                {
                    hash = (hash * 7) + XmlValue.GetHashCode();
                }
                return hash;
            }
        }
    }
}
