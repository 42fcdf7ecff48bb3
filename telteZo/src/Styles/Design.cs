using System.Collections.Generic;

namespace telteZo.Styles
{
    /// <summary>
    /// A slide master of a style's template with its layout names; a layout's value tells whether
    /// slides may use it.
    /// </summary>
    public class Design
    {
        public Style Style { get; private set; }
        public string Name { get; private set; }
        public bool Optional { get; set; }
        public Dictionary<string, bool> CustomLayouts { get; private set; }

        public Design(Style style, string name)
        {
            Style = style;
            Name = name;
            CustomLayouts = new Dictionary<string, bool>();
        }
    }
}
