using System.Collections.Generic;
using System.Xml;
using Microsoft.Office.Core;
using telteZo.Helpers;

namespace telteZo.Styles
{
    /// <summary>
    /// Theme colour substitutions for the layouts a pattern matches ("layoutRegex" or
    /// "designRegex¦layoutRegex"), read from mapping children whose from and to attributes hold
    /// theme colour indices as integers.
    /// </summary>
    public class ColorMapping
    {
        public string Pattern { get; private set; }
        public Dictionary<MsoThemeColorIndex, MsoThemeColorIndex> Mappings { get; private set; }

        public ColorMapping(XmlElement xColorMapping)
        {
            Pattern = xColorMapping.GetAttribute("pattern");
            Mappings = new Dictionary<MsoThemeColorIndex, MsoThemeColorIndex>();

            foreach (XmlElement xMapping in xColorMapping.SelectNodes("mapping"))
            {
                var from = (MsoThemeColorIndex)FileHelpers.ParseInt(xMapping.GetAttribute("from"), 0);
                var to = (MsoThemeColorIndex)FileHelpers.ParseInt(xMapping.GetAttribute("to"), 0);
                // The first mapping of an index wins.
                if (!Mappings.ContainsKey(from))
                    Mappings.Add(from, to);
            }
        }
    }
}
