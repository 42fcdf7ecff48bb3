/*
 * Holds one progress indicator definition, read once in the constructor into properties plus a
 * list of Element wrappers for its element children. Later edits to the node are therefore not
 * reflected, except through Xml itself.
 */
using telteZo.Helpers;
using System;
using System.Collections.Generic;
using System.Xml;

namespace telteZo.Modules.AgendaWizard
{
    public class Indicator
    {
        public XmlElement Xml { get; private set; }
        /// <summary>
        /// Defines if slides are counted or topic numbers are used.
        /// </summary>
        public IndicatorType Type { get; private set; }
        public string LayoutPattern { get; private set; }
        private List<Element> elements = new List<Element>();
        public List<Element> Elements { get { return elements; } }
        public string TitlePattern { get; private set; }
        public string TitleFormat { get; private set; }
        public bool ProgressAllTopics { get; private set; }
        public Indicator(XmlElement xIndicator)
        {
            Xml = xIndicator;
            // Type defaults to 1, and the cast accepts any integer.
            Type = (IndicatorType)FileHelpers.ParseInt(xIndicator.GetAttribute("type"), 1);
            LayoutPattern = xIndicator.GetAttribute("layoutPattern");
            if (string.IsNullOrWhiteSpace(LayoutPattern))
                LayoutPattern = ".*";
            foreach (XmlElement xElement in xIndicator.SelectNodes("element"))
                elements.Add(new Element(xElement));
            // HasAttribute keeps an explicitly empty value, unlike LayoutPattern above. The
            // default pattern matches a leading digit, then digits, spaces, dots or parentheses,
            // then a bar and spaces, such as the "2.1 | " in "2.1 | Budget".
            TitlePattern = xIndicator.HasAttribute("titlePattern") ? xIndicator.GetAttribute("titlePattern") : "^\\d[\\d\\s\\.)]*\\|\\s*";
            // A composite format with two arguments: 2 and Budget give "2 | Budget", whose start
            // the default TitlePattern matches.
            TitleFormat = xIndicator.HasAttribute("titleFormat") ? xIndicator.GetAttribute("titleFormat") : "{0} | {1}";
            ProgressAllTopics = FileHelpers.ParseBool(xIndicator.GetAttribute("progressAllTopics"), false);
        }
    }
}
