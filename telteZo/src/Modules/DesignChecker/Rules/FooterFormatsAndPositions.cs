using Microsoft.Office.Interop.PowerPoint;
using System.Xml;

namespace telteZo.Modules.DesignChecker.Rules
{
    /// <summary>
    /// Formats and positions of one kind of footer placeholder (the footer itself unless a
    /// subclass names another).
    /// </summary>
    public class FooterFormatsAndPositions : Rule
    {
        protected PpPlaceholderType PlaceholderType { get; set; } = PpPlaceholderType.ppPlaceholderFooter;

        public FooterFormatsAndPositions(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory)
        {
        }
    }
}
