using System.Drawing;
using telteZo.Helpers;
using Xunit;

namespace Tests.Helpers
{
    /// <summary>
    /// Colour conversions between Office RGB integers, HTML strings and colours, and the Office
    /// brightness and tint rules.
    /// </summary>
    public class ColorHelpersTests
    {
        [Fact]
        public void OfficeRgbKeepsRedInTheLowByte()
        {
            // Office RGB integers keep red in the low byte: red 255 gives 0x0000FF and blue 255
            // gives 0xFF0000. Likewise 0x563412 reads back as R 0x12, G 0x34, B 0x56.
            Assert.Equal(0x0000FF, Color.FromArgb(255, 0, 0).ToRgb());
            Assert.Equal(0xFF0000, ColorHelpers.ToRgb(Color.FromArgb(0, 0, 255)));
            Assert.Equal(Color.FromArgb(0x12, 0x34, 0x56).ToArgb(), ColorHelpers.FromRgb(0x563412).ToArgb());
        }

        [Fact]
        public void HtmlRoundTripsThroughOfficeRgb()
        {
            // Hex digits come back upper case. A three-digit form doubles each digit, so #abc is
            // AA, BB, CC.
            Assert.Equal("#1A2B3C", ColorHelpers.ToHtml(ColorHelpers.ToRgb("#1a2b3c")));
            Assert.Equal(Color.FromArgb(0xAA, 0xBB, 0xCC).ToArgb(), "#abc".FromHtml().ToArgb());
        }

        [Theory]
        [InlineData("#123456", true)]
        [InlineData("#ABC", true)]
        [InlineData("#12345G", false)]
        [InlineData("5", false)]
        [InlineData("#1234567", false)]
        [InlineData(null, false)]
        public void IsHtmlAcceptsOnlyHexColours(string text, bool expected)
        {
            Assert.Equal(expected, ColorHelpers.IsHtml(text));
        }

        /// <summary>
        /// The base colour is #4472C4. Positive values lighten it and negative values darken it, 1
        /// and -1 reach white and black, and 0 leaves it unchanged.
        /// </summary>
        [Theory]
        [InlineData(0.4f, "#8FAADC")]
        [InlineData(-0.25f, "#2F5597")]
        [InlineData(1f, "#FFFFFF")]
        [InlineData(-1f, "#000000")]
        [InlineData(0f, "#4472C4")]
        public void BrightnessMatchesOfficeLighterAndDarker(float brightness, string expected)
        {
            Assert.Equal(expected, ColorHelpers.ToHtml(ColorHelpers.ApplyBrightnessToRGB(ColorHelpers.ToRgb("#4472C4"), brightness)));
        }

        [Fact]
        public void TintMovesTowardsWhiteAndShadeTowardsBlack()
        {
            // A tint of 0.5 moves black halfway to white, giving 0x80 per channel. A shade of -0.5
            // halves each channel: 255, 128, 64 becomes 128, 64, 32, which is #804020.
            Assert.Equal("#808080", ColorHelpers.ToHtml(ColorHelpers.ApplyTintAndShadeToColor(Color.Black, 0.5f)));
            Assert.Equal("#804020", ColorHelpers.ToHtml(ColorHelpers.ApplyTintAndShadeToColor(Color.FromArgb(255, 128, 64), -0.5f)));
        }

        [Fact]
        public void SanitizingDropsPairsThatChangeNothing()
        {
            // Only 5 to 14 survives. Also dropped are 6 to 0, 7 to 7 (no change), the second 5 (a
            // repeated search value) and 8 to an empty text.
            var search = new System.Collections.Generic.List<string> { "5", "6", "7", "5", "8" };
            var replace = new System.Collections.Generic.List<string> { "14", "0", "7", "9", "" };

            ColorHelpers.SanitizeColorReplacement(search, replace);

            Assert.Equal(new[] { "5" }, search);
            Assert.Equal(new[] { "14" }, replace);
        }
    }
}
