/*
 * Holds the geometry of a shape. The constructor copies left, top, width, height, rotation and
 * both flips from the node's attributes into fields, defaulting to 0 and false. The setters change
 * only those fields, never the XML. Adjustments alone is read from the node on each access. Right
 * and Bottom are derived from the current fields.
 */
using telteZo.Helpers;
using System;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace telteZo.Modules.AgendaWizard
{
    public class Position
    {
        private XmlElement xPosition;
        private float left, top, width, height, rotation;
        private bool horizontalFlip, verticalFlip;
        public Position(XmlElement xPosition)
        {
            this.xPosition = xPosition;
            this.left = FileHelpers.ParseFloat(xPosition.GetAttribute("left"), 0f);
            this.top = FileHelpers.ParseFloat(xPosition.GetAttribute("top"), 0f);
            this.width = FileHelpers.ParseFloat(xPosition.GetAttribute("width"), 0f);
            this.height = FileHelpers.ParseFloat(xPosition.GetAttribute("height"), 0f);
            this.rotation = FileHelpers.ParseFloat(xPosition.GetAttribute("rotation"), 0f);
            this.horizontalFlip = FileHelpers.ParseBool(xPosition.GetAttribute("horizontalFlip"), false);
            this.verticalFlip = FileHelpers.ParseBool(xPosition.GetAttribute("verticalFlip"), false);
        }
        public XmlElement XmlElement { get { return this.xPosition; } }
        public float[] Adjustments
        {
            get
            {
                if (string.IsNullOrEmpty(this.xPosition.GetAttribute("adjustments")))
                    return new float[] { };
                // Values are separated by semicolons and parsed with the invariant culture, so
                // "0.5;0.25" gives [0.5, 0.25]. Any piece that is not a number makes float.Parse
                // throw, including an empty one from a trailing semicolon.
                return this.xPosition.GetAttribute("adjustments").Split(';').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            }
        }
        public float Left
        {
            get { return left; }
            set { left = value; }
        }
        public float Top
        {
            get { return top; }
            set { top = value; }
        }
        public float Width
        {
            get { return width; }
            set { width = value; }
        }
        public float Height
        {
            get { return height; }
            set { height = value; }
        }
        /// <summary>
        /// Computed from the current fields, so it follows any newly set Left or Width. For
        /// example, left 10 and width 100 give 110.
        /// </summary>
        public float Right { get { return this.Left + this.Width; } }
        public float Bottom { get { return this.Top + this.Height; } }
        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }
        public bool HorizontalFlip
        {
            get { return horizontalFlip; }
            set { horizontalFlip = value; }
        }
        public bool VerticalFlip
        {
            get { return verticalFlip; }
            set { verticalFlip = value; }
        }
    }
}
