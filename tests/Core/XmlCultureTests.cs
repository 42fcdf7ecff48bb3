using System.Globalization;
using System.Xml;
using telteZo.Helpers;
using Xunit;

namespace Tests.Core
{
    public class XmlCultureTests
    {
        /// <summary>
        /// Wraps the given attributes in a single &lt;item/&gt; element.
        /// </summary>
        private static XmlElement Element(string attributes)
        {
            var xml = new XmlDocument();
            xml.LoadXml($"<item {attributes}/>");
            return xml.DocumentElement;
        }

        [Fact]
        public void CultureLookupPrefersFullNameThenLanguageThenPlain()
        {
            // Translations use the attribute name plus "_" and the culture name. The full name
            // (de-CH) comes first, then the language (de for de-AT), then the plain attribute.
            var item = Element("label=\"Plain\" label_de=\"Deutsch\" label_de-CH=\"Schweiz\"");

            Assert.Equal("Schweiz", item.GetAttributeInCulture("label", new CultureInfo("de-CH")));
            Assert.Equal("Deutsch", item.GetAttributeInCulture("label", new CultureInfo("de-AT")));
            Assert.Equal("Plain", item.GetAttributeInCulture("label", new CultureInfo("fr-FR")));
        }

        [Fact]
        public void CultureLookupFallsBackToAnyTranslationThenEmpty()
        {
            // With no plain attribute, any translation is used. With no matching attribute at all,
            // the result is "".
            Assert.Equal("Deutsch", Element("label_de=\"Deutsch\"").GetAttributeInCulture("label", new CultureInfo("fr")));
            Assert.Equal("", Element("other=\"x\"").GetAttributeInCulture("label", new CultureInfo("fr")));
        }

        [Fact]
        public void SettingInACultureWritesTheSuffixedAttributeExceptForEnglish()
        {
            var item = Element("label=\"Plain\"");

            XmlHelpers.SetAttributeInCulture(item, "label", "Français", new CultureInfo("fr-FR"));
            // English writes the plain attribute, overwriting "Plain", while French writes
            // label_fr-FR.
            XmlHelpers.SetAttributeInCulture(item, "label", "English", new CultureInfo("en"));

            Assert.Equal("Français", item.GetAttribute("label_fr-FR"));
            Assert.Equal("English", item.GetAttribute("label"));
            Assert.Equal("Français", item.GetAttributeInCulture("label", new CultureInfo("fr-FR")));
        }

        [Fact]
        public void MergeAppendsAChildMissingFromTheOtherDocument()
        {
            var standard = Element("size=\"10\"");
            var xml = new XmlDocument();
            xml.LoadXml("<item size=\"12\"><font name=\"Arial\"/></item>");

            // Attributes of the second element win (size 12 over 10). Children found only in the
            // second element are appended.
            var merged = XmlHelpers.MergeXmlElementsCloned(standard, xml.DocumentElement);

            Assert.Equal("12", merged.GetAttribute("size"));
            Assert.Equal("Arial", ((XmlElement)merged.SelectSingleNode("font")).GetAttribute("name"));
        }
    }
}
