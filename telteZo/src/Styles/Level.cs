using System.Xml;
using telteZo.Helpers;

namespace telteZo.Styles
{
    /// <summary>
    /// One text level with its optional bullet and numbering.
    /// </summary>
    public class Level
    {
        public int Index { get; private set; }
        public Bullet Bullet { get; private set; }
        public Numbering Numbering { get; private set; }

        public Level(XmlElement xLevel)
        {
            // A missing index reads as 1.
            Index = FileHelpers.ParseInt(xLevel.GetAttribute("index"), 1);

            XmlElement xBullet = (XmlElement)xLevel.SelectSingleNode("bullet");
            if (xBullet != null)
            {
                // A missing attribute falls back to character 0, the text colour on, the text font
                // off and relative size 1. Bullet and Numbering stay null without their elements.
                Bullet = new Bullet(xBullet.GetAttribute("font"),
                    FileHelpers.ParseInt(xBullet.GetAttribute("character"), 0),
                    FileHelpers.ParseBool(xBullet.GetAttribute("useTextColor"), true),
                    FileHelpers.ParseBool(xBullet.GetAttribute("useTextFont"), false),
                    FileHelpers.ParseFloat(xBullet.GetAttribute("relativeSize"), 1),
                    xBullet.GetAttribute("color"));
            }

            XmlElement xNumbering = (XmlElement)xLevel.SelectSingleNode("numbering");
            if (xNumbering != null)
                Numbering = new Numbering(xNumbering);
        }
    }
}
