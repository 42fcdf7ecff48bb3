/*
 * Reads one element definition from the XML. The constructor builds the Position from the first
 * position child only once. It also sets IsTitle and IsSubtitle from the node's own tag name. All
 * other properties reread attributes or child nodes on every access, so they reflect later edits
 * to the node. Child nodes such as font, fill or line come back as raw XmlElements for other code
 * to interpret.
 */
using telteZo.Helpers;
using System;
using System.Xml;

namespace telteZo.Modules.AgendaWizard
{
    public class Element
    {
        private XmlElement xElement;
        private Position position;
        public XmlElement Xml
        {
            get { return xElement; }
        }
        public Element(XmlElement xElement)
        {
            this.xElement = xElement;
            // Position stays null when the element has no position child, so callers of Position
            // must allow for null.
            XmlElement xPosition = (XmlElement)xElement.SelectSingleNode("position");
            if (xPosition != null)
                position = new Position(xPosition);
            // The tag name, not an attribute, marks titles. A title node yields IsTitle true, and
            // a node with any other name leaves both flags false.
            IsTitle = xElement.Name == "title";
            IsSubtitle = xElement.Name == "subtitle";
        }
        public bool IsTitle { get; private set; }
        public bool IsSubtitle { get; private set; }
        public Field Field { get { return AgendaWizardHelpers.ParseField(xElement.GetAttribute("field")); } }
        public Field FieldRef { get { return AgendaWizardHelpers.ParseField(xElement.GetAttribute("fieldRef")); } }
        public ElementType Type { get { return AgendaWizardHelpers.ParseElementType(xElement.GetAttribute("type")); } }
        public HeadingsMode HeadingsMode { get { return AgendaWizardHelpers.ParseHeadingsMode(xElement.GetAttribute("headingsMode")); } }
        public int AutoShapeType { get { return FileHelpers.ParseInt(xElement.GetAttribute("autoShapeType"), 1); } }
        public string Picture { get { return xElement.GetAttribute("picture"); } }
        public string Value { get { return xElement.GetAttribute("value"); } }
        public string Format { get { return xElement.GetAttribute("format"); } }
        public Position Position { get { return position; } }
        /// <summary>
        /// Casting the parsed int to an enum accepts any number, even one with no named member. 1
        /// is the supplied default, and the Filter, Link and LinkMode casts below work the same way
        /// with 0.
        /// </summary>
        public IndentType IndentType { get { return (IndentType)FileHelpers.ParseInt(xElement.GetAttribute("indentType"), 1); } }
        public string Indent { get { return xElement.GetAttribute("indent"); } }
        /// <summary>
        /// SelectSingleNode returns the first matching child, or null when there is none. The same
        /// holds for the getters below.
        /// </summary>
        public XmlElement TextFrame { get { return (XmlElement)xElement.SelectSingleNode("textframe"); } }
        public XmlElement Font { get { return (XmlElement)xElement.SelectSingleNode("font"); } }
        public XmlElement ParagraphFormat { get { return (XmlElement)xElement.SelectSingleNode("paragraphformat"); } }
        public XmlElement Fill { get { return (XmlElement)xElement.SelectSingleNode("fill"); } }
        public XmlElement Line { get { return (XmlElement)xElement.SelectSingleNode("line"); } }
        public XmlElement LineBottom { get { return (XmlElement)xElement.SelectSingleNode("linebottom"); } }
        public XmlElement LineLeft { get { return (XmlElement)xElement.SelectSingleNode("lineleft"); } }
        public XmlElement LineRight { get { return (XmlElement)xElement.SelectSingleNode("lineright"); } }
        public XmlElement LineTop { get { return (XmlElement)xElement.SelectSingleNode("linetop"); } }
        public XmlElement BulletFormat { get { return (XmlElement)xElement.SelectSingleNode("bulletformat"); } }
        public XmlElement Shadow { get { return (XmlElement)xElement.SelectSingleNode("shadow"); } }
        public XmlElement Reflection { get { return (XmlElement)xElement.SelectSingleNode("reflection"); } }
        public bool BringToFront { get { return FileHelpers.ParseBool(xElement.GetAttribute("bringToFront"), false); } }
        public Filter Filter { get { return (Filter)FileHelpers.ParseInt(xElement.GetAttribute("filter"), 0); } }
        public Link Link
        {
            get { return (Link)FileHelpers.ParseInt(xElement.GetAttribute("link"), 0); }
        }
        public LinkMode LinkMode
        {
            get { return (LinkMode)FileHelpers.ParseInt(xElement.GetAttribute("linkMode"), 0); }
        }
        public bool UsePlaceholder { get { return FileHelpers.ParseBool(xElement.GetAttribute("usePlaceholder"), false); } }
        public bool Static { get { return FileHelpers.ParseBool(xElement.GetAttribute("static"), false); } }
        public string[] ItemNoFormats
        {
            get
            {
                string itemNoFormatsString = xElement.GetAttribute("itemNoFormats");
                if (string.IsNullOrEmpty(itemNoFormatsString))
                    return new string[0];
                // Formats are separated by the broken bar, so "a¦b" gives two entries. An absent
                // or empty attribute gives an empty array rather than null.
                return itemNoFormatsString.Split('¦');
            }
        }
        public string LayoutPattern
        {
            get
            {
                string layoutPattern = xElement.GetAttribute("layoutPattern");
                // A blank or whitespace-only pattern becomes ".*", which as a regular expression
                // matches any text.
                if (string.IsNullOrWhiteSpace(layoutPattern))
                    return ".*";
                return layoutPattern;
            }
        }
        /// <summary>
        /// Maps the slideType attribute: 0 gives SingleAndSeparating, and 1 to 7 are cast directly,
        /// so "3" gives (SlideType)3. Any other number, such as 9 or -1, gives defaultType. Text
        /// that is not an integer, including a missing attribute, also gives defaultType.
        /// </summary>
        public SlideType GetSlideType(SlideType defaultType)
        {
            int slideType;
            if (int.TryParse(xElement.GetAttribute("slideType"), out slideType))
            {
                if (slideType == 0)
                    return SlideType.SingleAndSeparating;
                else if (slideType > 0 && slideType < 8)
                    return (SlideType)slideType;
                return defaultType;
            }
            else
                return defaultType;
        }
    }
}
