using System.Xml;
using telteZo.Helpers;

namespace telteZo.Styles
{
    /// <summary>
    /// One guide of a style, read from a guides/guide element: a vertical guide unless the
    /// orientation is "horizontal", at a position in points.
    /// </summary>
    public class Guide
    {
        public bool Horizontal { get; private set; }
        public float Position { get; private set; }

        public Guide(XmlElement xGuide)
        {
            Horizontal = xGuide.GetAttribute("orientation") == "horizontal";
            Position = FileHelpers.ParseFloat(xGuide.GetAttribute("position"), 0);
        }
    }
}
