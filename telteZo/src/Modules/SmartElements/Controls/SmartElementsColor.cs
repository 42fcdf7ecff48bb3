/*
 * Turns one color XML element into a list entry. It holds a display name, default and auto flags,
 * the raw stored value, and a System.Drawing.Color resolved for painting, and ToString returns the
 * name so lists show it.
 */
using telteZo.Helpers;
using Microsoft.Office.Core;
using System;
using System.Collections.Generic;
using System.Xml;

namespace telteZo.Modules.SmartElements.Controls
{
    public class SmartElementsColor
    {
        public string Name { get; private set; }
        public string Value { get; private set; }
        public System.Drawing.Color Color { get; private set; }
        public bool Default { get; private set; }
        public bool Auto { get; private set; }

        public SmartElementsColor(XmlElement xColor, Dictionary<MsoThemeColorIndex, int> themeColors)
        {
            Name = xColor.GetAttributeInCurrentCulture("name");
            Default = FileHelpers.ParseBool(xColor.GetAttribute("default"), false);
            Auto = FileHelpers.ParseBool(xColor.GetAttribute("auto"), false);
            // The first attribute present among rgb, theme and value wins.
            if (xColor.HasAttribute("rgb")) Value = xColor.GetAttribute("rgb");
            else if (xColor.HasAttribute("theme")) Value = xColor.GetAttribute("theme");
            else if (xColor.HasAttribute("value")) Value = xColor.GetAttribute("value");

            var realColor = Value;
            // Only the part before '!' sets the swatch color. For example, "5!14" is resolved from
            // "5", which, if it is not an HTML color, is read below as theme index 5.
            if (Value.Contains("!")) realColor = Value.Split(new char[] { '!' })[0];
            if (realColor.IsHtml()) Color = realColor.FromHtml();
            else
            {
                var split = realColor.Split(new char[] { ':' });
                // The text before ':' is parsed as a MsoThemeColorIndex number. A non-number
                // throws FormatException, and an index missing from themeColors throws
                // KeyNotFoundException.
                Color = themeColors[(MsoThemeColorIndex)int.Parse(split[0])].FromRgb();
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
