namespace telteZo.Styles
{
    /// <summary>
    /// The unnumbered bullet of a style level: its font, character code, colour (XML colour text)
    /// and size relative to the text.
    /// </summary>
    public class Bullet
    {
        public string Font { get; private set; }
        public int Character { get; private set; }
        public bool UseTextColor { get; private set; }
        public bool UseTextFont { get; private set; }
        public float RelativeSize { get; private set; }
        public string Color { get; private set; }

        public Bullet(string font, int character, bool useTextColor, bool useTextFont, float relativeSize, string color)
        {
            Font = font;
            Character = character;
            UseTextColor = useTextColor;
            UseTextFont = useTextFont;
            RelativeSize = relativeSize;
            Color = color;
        }
    }
}
