using System.Text.RegularExpressions;
using System.Xml;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Helpers;

namespace telteZo.Styles
{
    /// <summary>
    /// One slide layout of a style: matched on the layout name by its pattern, or on the slide's
    /// layout id tag when the style uses no patterns.
    /// </summary>
    public class Layout
    {
        public Style Style { get; private set; }
        public XmlElement XmlElement { get; private set; }
        public string Id { get; private set; }
        public Regex Regex { get; private set; }
        public bool Checked { get; set; }

        public string Name { get { return XmlElement.GetAttributeInCurrentCulture("name"); } }

        public Layout(Style style, XmlElement xLayout)
        {
            Style = style;
            XmlElement = xLayout;
            Id = xLayout.GetAttribute("id");
            // A layout without a pattern matches its name literally.
            string pattern = xLayout.GetAttribute("pattern");
            Regex = new Regex(string.IsNullOrEmpty(pattern) ? "^" + Regex.Escape(Name) + "$" : pattern);
            Checked = FileHelpers.ParseBool(xLayout.GetAttribute("checked"), true);
        }

        /// <summary>
        /// True when the style resolves the slide to this layout.
        /// </summary>
        public bool CheckSlide(Slide sld)
        {
            Layout layout = Style.GetLayout(sld);
            return layout != null && layout.Id == Id;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
