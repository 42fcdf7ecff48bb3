using System.Globalization;
using System.Xml;
using telteZo.Helpers;
using Xunit;

namespace Tests.Core
{
    public class XmlCultureTests
    {
        private static XmlElement Element(string attributes)
        {
            var xml = new XmlDocument();
            xml.LoadXml($"<item {attributes}/>");
            return xml.DocumentElement;
        }

        [Fact]
        public void CultureLookupPrefersFullNameThenLanguageThenPlain()
        {
            var item = Element("label=\"Plain\" label_de=\"Deutsch\" label_de-CH=\"Schweiz\"");

            Assert.Equal("Schweiz", item.GetAttributeInCulture("label", new CultureInfo("de-CH")));
            Assert.Equal("Deutsch", item.GetAttributeInCulture("label", new CultureInfo("de-AT")));
            Assert.Equal("Plain", item.GetAttributeInCulture("label", new CultureInfo("fr-FR")));
        }

        [Fact]
        public void CultureLookupFallsBackToAnyTranslationThenEmpty()
        {
            Assert.Equal("Deutsch", Element("label_de=\"Deutsch\"").GetAttributeInCulture("label", new CultureInfo("fr")));
            Assert.Equal("", Element("other=\"x\"").GetAttributeInCulture("label", new CultureInfo("fr")));
        }

        [Fact]
        public void SettingInACultureWritesTheSuffixedAttributeExceptForEnglish()
        {
            var item = Element("label=\"Plain\"");

            XmlHelpers.SetAttributeInCulture(item, "label", "Français", new CultureInfo("fr-FR"));
            XmlHelpers.SetAttributeInCulture(item, "label", "English", new CultureInfo("en"));

            Assert.Equal("Français", item.GetAttribute("label_fr-FR"));
            Assert.Equal("English", item.GetAttribute("label"));
            Assert.Equal("Français", item.GetAttributeInCulture("label", new CultureInfo("fr-FR")));
        }

        [Fact]
        public void RenameKeepsValueAndPosition()
        {
            var item = Element("a=\"1\" repeatperiod=\"2\" c=\"3\"");

            item.RenameAttribute("repeatperiod", "repeatPeriod");

            Assert.Equal("<item a=\"1\" repeatPeriod=\"2\" c=\"3\" />", item.OuterXml);
        }

        [Fact]
        public void IndentedXmlHasOneElementPerLine()
        {
            var xml = new XmlDocument();
            xml.LoadXml("<rendavo><setting name=\"a\" value=\"1\" /><setting name=\"b\" value=\"2\" /></rendavo>");

            var lines = xml.OuterXmlIndented().Split('\n');

            Assert.Equal(4, lines.Length);
            Assert.Equal("  <setting name=\"b\" value=\"2\" />", lines[2].TrimEnd('\r'));
        }
    }
}
