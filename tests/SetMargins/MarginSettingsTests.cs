using System.Xml;
using telteZo.Modules.SetMargins;
using Xunit;

namespace Tests.SetMargins
{
    /// <summary>
    /// Margin steps from a style's margin rules: one increment above or below the multiple the
    /// margin reaches, within min and max, or a fixed value.
    /// </summary>
    public class MarginSettingsTests
    {
        private static MarginSettings Rules(string left, bool increase)
        {
            var xml = new XmlDocument();
            xml.LoadXml("<margins>" + left + "<top/><right/><bottom/></margins>");
            // Only left carries rules. Top, right and bottom are empty elements.
            return new MarginSettings(xml.DocumentElement, increase, true, true, true, true);
        }

        [Theory]
        [InlineData(true, 8f)]
        [InlineData(false, 4f)]
        public void MarginStepsToTheNextMultipleOfTheIncrement(bool increase, float expected)
        {
            var rules = Rules("<left increment=\"2\" min=\"0\" max=\"10\"/>", increase);

            // With increment 2, 7.3 reaches the multiple 6. One step up gives 8 and one step down
            // gives 4.
            Assert.Equal(expected, rules.GetMargin(7.3f, rules.Left));
        }

        [Fact]
        public void MarginStaysWithinMaxAndMin()
        {
            var up = Rules("<left increment=\"2\" min=\"3\" max=\"6\"/>", true);
            var down = Rules("<left increment=\"2\" min=\"3\" max=\"6\"/>", false);

            // Up from 7.3 would give 8, but max 6 caps it. Down from 2 would give 0, but min 3
            // raises it.
            Assert.Equal(6f, up.GetMargin(7.3f, up.Left));
            Assert.Equal(3f, down.GetMargin(2f, down.Left));
        }

        [Fact]
        public void FixedMarginIgnoresTheCurrentOne()
        {
            var rules = new MarginSettings(5m);

            Assert.Equal(5f, rules.GetMargin(7.3f, rules.Top));
        }
    }
}
