namespace telteZo.Helpers
{
    /// <summary>
    /// The font colour a run of text had, by its position in the text frame, so it can be put
    /// back after the text was recoloured.
    /// </summary>
    public class TextRangeRGB
    {
        public int Start { get; private set; }
        public int Length { get; private set; }
        public int RGB { get; private set; }

        public TextRangeRGB(Microsoft.Office.Core.TextRange2 range, int rgb)
        {
            Start = range.Start;
            Length = range.Length;
            RGB = rgb;
        }
    }
}
