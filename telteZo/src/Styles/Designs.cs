using System.Collections.Generic;
using System.Xml;
using telteZo.Helpers;

namespace telteZo.Styles
{
    /// <summary>
    /// The slide masters of a style keyed by name, read from design elements with customlayout
    /// children (as FixStyle writes them), or filled from the template by Style.LoadDesigns.
    /// </summary>
    public class Designs : Dictionary<string, Design>
    {
        public Designs()
        {
        }

        public Designs(Style style, XmlElement xDesigns)
        {
            foreach (XmlElement xDesign in xDesigns.SelectNodes("design"))
            {
                Design design = new Design(style, xDesign.GetAttribute("name"));
                design.Optional = FileHelpers.ParseBool(xDesign.GetAttribute("optional"), false);

                // A layout recorded in the style is a valid layout.
                foreach (XmlElement xLayout in xDesign.SelectNodes("customlayout"))
                {
                    string name = xLayout.GetAttribute("name");
                    if (!design.CustomLayouts.ContainsKey(name))
                        design.CustomLayouts.Add(name, true);
                }

                if (!ContainsKey(design.Name))
                    Add(design.Name, design);
            }
        }
    }
}
