using System.Xml;
using telteZo.Helpers;

namespace telteZo.Styles
{
    /// <summary>
    /// The area of a slide that content may fill, in points, read from a drawingarea element.
    /// </summary>
    public class DrawingArea
    {
        public float Left { get; private set; }
        public float Top { get; private set; }
        public float Width { get; private set; }
        public float Height { get; private set; }
        public float Right { get { return Left + Width; } }
        public float Bottom { get { return Top + Height; } }

        public DrawingArea(XmlElement xDrawingArea)
        {
            Left = FileHelpers.ParseFloat(xDrawingArea.GetAttribute("left"), 0);
            Top = FileHelpers.ParseFloat(xDrawingArea.GetAttribute("top"), 0);
            Width = FileHelpers.ParseFloat(xDrawingArea.GetAttribute("width"), 0);
            Height = FileHelpers.ParseFloat(xDrawingArea.GetAttribute("height"), 0);
        }
    }
}
