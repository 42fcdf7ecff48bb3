using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace telteZo.Modules.ColorTools
{
    /// <summary>
    /// Contains the information for a color available in the color palette
    /// </summary>
    public class PaletteColor
    {
        /// <summary>
        /// Cache for the Color property, filled from RGB the first time Color is read.
        /// </summary>
        private Color color;

        public string Name { get; private set; }
        public string Description { get; private set; }
        public int RGB { get; private set; }
        public Microsoft.Office.Core.MsoThemeColorIndex ThemeColorIndex { get; private set; }
        public PaletteColorType Type { get; private set; }
        public float Brightness { get; private set; }
        public float TintAndShade { get; private set; }
        public bool BeginGroup { get; private set; }
        public string Value { get; private set; }
        public bool ShowFont { get; private set; }
        public bool ShowFill { get; private set; }
        public bool ShowLine { get; private set; }
        public string DescriptionFont { get; private set; }
        public string DescriptionFill { get; private set; }
        public string DescriptionLine { get; private set; }
        /// <summary>
        /// Only the theme-string and XML constructors set this; RGB and no-color instances leave it
        /// null.
        /// </summary>
        public Dictionary<Microsoft.Office.Core.MsoThemeColorIndex, int> ThemeColors { get; private set; }

        /// <summary>
        /// Returns the xml string for this color to be stored in a ColorField
        /// </summary>
        /// A string matching the format the Color or ThemeColor property
        /// of a ColorFormat object
        public string Xml
        {
            // RGB colors give the html string of RGB, theme colors give the enum index as a
            // decimal string, and no-color gives null, so a caller can tell "no color" apart from
            // a real value.
            get
            {
                if (Type == PaletteColorType.RGB) return Helpers.ColorHelpers.ToHtml(RGB);
                else if (Type == PaletteColorType.ThemeColor) return ((int)ThemeColorIndex).ToString();
                else return null;
            }
        }

        public Color Color
        {
            get
            {
                // The setters are private, so RGB does not change after construction and a single
                // conversion stays valid.
                if (this.color == Color.Empty) this.color = Helpers.ColorHelpers.FromRgb(RGB);
                return this.color;
            }
        }

        /// <summary>
        /// Create a new instance based on no color
        /// </summary>
        public PaletteColor(string name = "", bool beginGroup = false)
        {
            // A no-color entry has Type None and is offered for fill, line and font alike.
            this.Name = name;
            this.RGB = 16777215; // White
            this.ThemeColorIndex = Microsoft.Office.Core.MsoThemeColorIndex.msoNotThemeColor;
            this.Type = PaletteColorType.None;
            this.BeginGroup = beginGroup;
            this.ShowFill = true;
            this.ShowFont = true;
            this.ShowLine = true;
        }

        /// <summary>
        /// Creates a palette color based on a theme color string and a dictionary of theme colors
        /// </summary>
        /// The theme color string should be in the format "Index[:Brightness[:TintAndShade]]"
        /// where brightness and tint and shade can be left blank
        /// <param name="themeColorXml">A string in the format "Index[:Brightness[:TintAndShade]]"</param>
        /// <param name="name">A friendly name for the color</param>
        /// <param name="beginGroup">True to set the BeginGroup property to true for UI organization</param>
        public PaletteColor(string themeColorXml, Dictionary<Microsoft.Office.Core.MsoThemeColorIndex, int> themeColors, string name = "", bool beginGroup = false)
        {
            // "5:0.4" gives ["5", "0.4"], and "5::0.2" gives an empty middle part that the Length
            // check skips, so Brightness stays 0. int.Parse throws if the index part is not a
            // number.
            string[] parts = themeColorXml.Split(new char[] { ':' });

            this.Name = name;
            this.ThemeColorIndex = (Microsoft.Office.Core.MsoThemeColorIndex)int.Parse(parts[0]);
            this.Type = PaletteColorType.ThemeColor;
            this.ThemeColors = themeColors;
            if (parts.Length > 1 && parts[1].Length > 0) this.Brightness = Helpers.FileHelpers.ParseFloat(parts[1], 0);
            if (parts.Length > 2 && parts[2].Length > 0) this.TintAndShade = Helpers.FileHelpers.ParseFloat(parts[2], 0);

            // A brightness of 0 takes the theme RGB unchanged. The index must be a key in
            // themeColors, or the lookup throws KeyNotFoundException. TintAndShade is only stored
            // and never changes RGB.
            if (this.Brightness == 0) this.RGB = themeColors[this.ThemeColorIndex];
            else this.RGB = Helpers.ColorHelpers.ApplyBrightnessToRGB(themeColors[this.ThemeColorIndex], Brightness);
            this.BeginGroup = beginGroup;
        }

        /// <summary>
        /// Create a new theme color based on an index and an RGB value
        /// </summary>
        public PaletteColor(Microsoft.Office.Core.MsoThemeColorIndex themeColorIndex, int rgb, string name = "", bool beginGroup = false)
        {
            // Indices above msoNotThemeColor up to msoThemeColorLight2 are moved up by 12 within
            // the enum. msoNotThemeColor and higher indices keep their value.
            if (themeColorIndex > Microsoft.Office.Core.MsoThemeColorIndex.msoNotThemeColor && themeColorIndex <= Microsoft.Office.Core.MsoThemeColorIndex.msoThemeColorLight2)
                themeColorIndex += 12;

            this.Name = name;
            this.RGB = rgb;
            this.ThemeColorIndex = themeColorIndex;
            this.Type = PaletteColorType.ThemeColor;
            this.BeginGroup = beginGroup;
        }

        /// <summary>
        /// Create a new RGB color
        /// </summary>
        public PaletteColor(int rgb, string name = "", bool beginGroup = false)
        {
            this.Name = name;
            this.RGB = rgb;
            this.ThemeColorIndex = Microsoft.Office.Core.MsoThemeColorIndex.msoNotThemeColor;
            this.Type = PaletteColorType.RGB;
            this.BeginGroup = beginGroup;
        }

        /// <summary>
        /// Create a new RGB color from a .net Color
        /// </summary>
        /// <param name="color">A .net color</param>
        public PaletteColor(Color color, string name = "", bool beginGroup = false)
            : this(ColorTranslator.ToOle(color), name, beginGroup)
        {
        }

        /// <summary>
        /// If both are present, "rgb" wins over "theme". If neither is present, Type and RGB keep
        /// their default values.
        /// </summary>
        public PaletteColor(XmlElement xColor, Dictionary<Microsoft.Office.Core.MsoThemeColorIndex, int> themeColors, bool beginGroup = false)
        {
            this.BeginGroup = beginGroup;

            this.Name = Helpers.XmlHelpers.GetAttributeInCurrentCulture(xColor, "name");
            this.Description = Helpers.XmlHelpers.GetAttributeInCurrentCulture(xColor, "description");
            this.DescriptionFill = Helpers.XmlHelpers.GetAttributeInCurrentCulture(xColor, "descriptionFill");
            this.DescriptionLine = Helpers.XmlHelpers.GetAttributeInCurrentCulture(xColor, "descriptionLine");
            this.DescriptionFont = Helpers.XmlHelpers.GetAttributeInCurrentCulture(xColor, "descriptionFont");
            // A missing or unparsable fill, line or font attribute counts as true, so the color
            // shows for that format.
            this.ShowFill = Helpers.FileHelpers.ParseBool(xColor.GetAttribute("fill"), true);
            this.ShowLine = Helpers.FileHelpers.ParseBool(xColor.GetAttribute("line"), true);
            this.ShowFont = Helpers.FileHelpers.ParseBool(xColor.GetAttribute("font"), true);
            this.ThemeColors = themeColors;

            // Parse the RGB value
            if (xColor.HasAttribute("rgb"))
            {
                string xRgb = xColor.GetAttribute("rgb");
                RGB = Helpers.ColorHelpers.ToRgb(xRgb);
                this.Type = PaletteColorType.RGB;
                this.Value = xRgb;
            }
            else if (xColor.HasAttribute("theme"))
            {
                string xTheme = xColor.GetAttribute("theme");
                string[] parts = xTheme.Split(new char[] { ':' });

                this.ThemeColorIndex = (Microsoft.Office.Core.MsoThemeColorIndex)int.Parse(parts[0]);
                this.Type = PaletteColorType.ThemeColor;
                this.Value = xTheme;
                // The brightness is parsed before RGB is resolved because it feeds
                // ApplyBrightnessToRGB. An empty part leaves it at 0.
                if (parts.Length > 1 && parts[1].Length > 0) this.Brightness = Helpers.FileHelpers.ParseFloat(parts[1], 0);

                if (this.Brightness == 0) this.RGB = themeColors[this.ThemeColorIndex];
                else this.RGB = Helpers.ColorHelpers.ApplyBrightnessToRGB(themeColors[this.ThemeColorIndex], Brightness);

                // TintAndShade is parsed after RGB is set, so it never affects the swatch color.
                if (parts.Length > 2 && parts[2].Length > 0) this.TintAndShade = Helpers.FileHelpers.ParseFloat(parts[2], 0);
            }
        }

        public override string ToString()
        {
            switch (Type)
            {
                // A color named "Red" with RGB 255/0/0 gives "Red - 255/0/0". An empty name gives
                // just "255/0/0".
                case PaletteColorType.RGB: return Name + (Name.Length > 0 ? " - " : "") + Color.R + "/" + Color.G + "/" + Color.B;
                case PaletteColorType.ThemeColor: return Name;
                case PaletteColorType.None: return Name;
            }
            return Name;
        }
    }
}
