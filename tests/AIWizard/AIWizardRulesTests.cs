using System.Xml;
using Microsoft.Office.Core;
using telteZo.Core;
using telteZo.Modules.AIWizard;
using Tests.Start;
using Xunit;
using AIHelpers = telteZo.Modules.AIWizard.Helpers;

namespace Tests.AIWizard
{
    /// <summary>
    /// The rules the wizard and the translation rest on: formatted runs as HTML and back, white
    /// space kept around a text, service addresses from the translator entries of AI.xml.
    /// </summary>
    [Collection("AddIn")]
    public class AIWizardRulesTests
    {
        private readonly AddInHost host;

        public AIWizardRulesTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        [Fact]
        public void FormattedRunsAreSentAsHtmlAndTheAnswerIsWrittenBackAsRuns()
        {
            var pres = host.App.Presentations.Add();
            var box = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]).Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, 200, 50);
            box.TextFrame.TextRange.Text = "Hello World";
            box.TextFrame2.TextRange.get_Characters(1, 6).Font.Bold = MsoTriState.msoTrue;
            // Two runs: the bold "Hello " (characters 1 to 6, its space included) and the plain
            // "World". Without two runs the HTML below would not show a run boundary.
            Assert.Equal(2, box.TextFrame2.TextRange.Runs.Count);

            // Contains rather than Equal, so paragraph markup around the runs does not matter;
            // only where the bold run ends is checked.
            Assert.Contains("<b>Hello </b>World", AIHelpers.GetHtmlFromTextRange(box.TextFrame2.TextRange));

            AIHelpers.SetTextRangeFromHtml(box.TextFrame2.TextRange, "<p>Hallo <b>Welt</b></p>");
            Assert.Equal("Hallo Welt", box.TextFrame2.TextRange.Text);
            // "Hallo " is characters 1 to 6 and "Welt" is 7 to 10, so the <b> around Welt must map
            // onto exactly those 4 characters.
            Assert.Equal(MsoTriState.msoFalse, box.TextFrame2.TextRange.Characters[1, 6].Font.Bold);
            Assert.Equal(MsoTriState.msoTrue, box.TextFrame2.TextRange.Characters[7, 4].Font.Bold);
        }

        [Fact]
        public void WhiteSpaceAtTheEndsOfTheHtmlIsMeasuredAndPutBack()
        {
            // The spaces are measured inside the paragraph, before "</p>", and put back in the
            // same place.
            Assert.Equal("  ", AIHelpers.GetTrailingWhiteSpaces("<p>Hi  </p>"));
            Assert.Equal("<p>Hallo  </p>", AIHelpers.AddTrailingWhiteSpaces("<p>Hallo</p>", "  "));
            Assert.Equal(" ", AIHelpers.GetStartingWhiteSpaces("<p> Hi</p>"));
        }

        [Theory]
        [InlineData("<translator type=\"Azure\" />", "https://api.cognitive.microsofttranslator.com/translate?api-version=3.0{0}", 1)]
        [InlineData("<translator type=\"Foundry\" resourceName=\"res\" apiVersion=\"2025-10-01-preview\" />", "https://res.cognitiveservices.azure.com/translator/text/translate?api-version=2025-10-01-preview", 2)]
        public void TheTranslatorAddressAndRequestFormatFollowItsEntry(string entry, string url, int version)
        {
            var doc = new XmlDocument();
            doc.LoadXml(entry);
            var translator = new Translator(doc.DocumentElement);
            // The Azure address keeps "{0}" for the query part added later; the service tests see
            // it filled with "&from=en&to=de".
            Assert.Equal(url, translator.TranslationEndpointUrl);
            Assert.Equal(version, translator.Version);
        }
    }
}
