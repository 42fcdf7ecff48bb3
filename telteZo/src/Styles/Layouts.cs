using System.Collections.Generic;
using System.Xml;
using telteZo.Helpers;

namespace telteZo.Styles
{
    /// <summary>
    /// The layouts of a style keyed by id, in the order of the file, so the first matching pattern
    /// wins.
    /// </summary>
    public class Layouts : Dictionary<string, Layout>
    {
        public bool UsePatterns { get; private set; }

        public Layouts(Style style, XmlElement xLayouts)
        {
            UsePatterns = FileHelpers.ParseBool(xLayouts.GetAttribute("usePatterns"), false);

            foreach (XmlElement xLayout in xLayouts.SelectNodes("layout"))
            {
                Layout layout = new Layout(style, xLayout);
                if (!string.IsNullOrEmpty(layout.Id) && !ContainsKey(layout.Id))
                    Add(layout.Id, layout);
            }
        }
    }
}
