using System.Xml;
using Microsoft.Office.Core;
using telteZo.Helpers;

namespace telteZo.Styles
{
    /// <summary>
    /// The numbering of a style level, read from a numbering element; the style is stored as the
    /// integer value of the numbered bullet style.
    /// </summary>
    public class Numbering
    {
        public MsoNumberedBulletStyle Style { get; private set; }
        public bool UseTextColor { get; private set; }
        public float RelativeSize { get; private set; }
        public string Color { get; private set; }

        public Numbering(XmlElement xNumbering)
        {
            Style = (MsoNumberedBulletStyle)FileHelpers.ParseInt(xNumbering.GetAttribute("style"), 0);
            UseTextColor = FileHelpers.ParseBool(xNumbering.GetAttribute("useTextColor"), true);
            RelativeSize = FileHelpers.ParseFloat(xNumbering.GetAttribute("relativeSize"), 1);
            Color = xNumbering.GetAttribute("color");
        }
    }
}
