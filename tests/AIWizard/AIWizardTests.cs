using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using telteZo.Core;
using Tests.Start;
using Xunit;

namespace Tests.AIWizard
{
    /// <summary>
    /// The AI wizard's commands as the host runs them. The AI and translation services are
    /// reached only after a sign-in that AI.xml configures; the test program folder has no
    /// AI.xml, so those commands end in the module's "not available" message.
    /// </summary>
    [Collection("AddIn")]
    public class AIWizardTests
    {
        private readonly AddInHost host;

        public AIWizardTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        [Theory]
        [InlineData("ShowAIWizardSelection")]
        [InlineData("ShowAITranslationPresentation")]
        [InlineData("ShowAITranslationDictionary")]
        public void WithoutAConfiguredServiceTheCommandSaysItIsNotAvailable(string id)
        {
            var pres = host.App.Presentations.Add();
            var slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]);
            var box = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, 200, 50);
            box.TextFrame.TextRange.Text = "hello world";
            box.TextFrame.TextRange.Select();
            string shown = null;
            AddInHost.WhenFormOpens<telteZo.Forms.Message>(message =>
            {
                // Texts walks every nested control. If no text is exactly the message key, shown
                // stays null and the assert fails.
                shown = Texts(message).FirstOrDefault(t => t == "MethodNotAvailable_Message");
                message.Close();
            });
            host.Click($"telteZo.AIWizard.{id}-1");
            Assert.Equal("MethodNotAvailable_Message", shown);
            // The selected text is left unchanged.
            Assert.Equal("hello world", box.TextFrame.TextRange.Text);
        }

        [Fact]
        public void ALanguageWithMoreParagraphsThanTheFirstKeepsThemAllWhenSplit()
        {
            // German has one paragraph and French two; the split must go by the larger count so
            // that neither French paragraph is lost.
            var result = new telteZo.Modules.AIWizard.TranslationResult(null, new System.Collections.Generic.List<telteZo.Modules.AIWizard.Translation>
            {
                new telteZo.Modules.AIWizard.Translation("►eins◄", "de"),
                new telteZo.Modules.AIWizard.Translation("►un◄►deux◄", "fr"),
            });
            var paragraphs = result.SplitIntoParagraphs();
            // The ► and ◄ markers delimit the paragraphs.
            Assert.Equal(new[] { "un", "deux" }, paragraphs.Select(p => p.Translations.Single(t => t.To == "fr").Text));
        }

        [Fact]
        public void RemoveTheSourceSlidesOrTheTranslatedSlidesOfASlideCopyTranslation()
        {
            var pres = host.App.Presentations.Add();
            for (int i = 1; i <= 4; i++)
            {
                pres.Slides.AddSlide(i, pres.SlideMaster.CustomLayouts[1]).Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, 200, 50).TextFrame.TextRange.Text = "s" + i;
            }
            // Slide copies as the translation leaves them: each source copy before its translation.
            pres.Slides[1].Tags.Add("RENDAVO_TRANSLATION_LANGUAGE", "source");
            pres.Slides[2].Tags.Add("RENDAVO_TRANSLATION_LANGUAGE", "de");
            pres.Slides[3].Tags.Add("RENDAVO_TRANSLATION_LANGUAGE", "source");
            pres.Slides[4].Tags.Add("RENDAVO_TRANSLATION_LANGUAGE", "de");
            host.App.ActiveWindow.View.GotoSlide(1);

            host.Click("telteZo.AIWizard.ShowAITranslationRemoveSourceSlides-1");

            // Removing the sources leaves the "de" slides s2 and s4.
            Assert.Equal(new[] { "s2", "s4" }, pres.Slides.Cast<Microsoft.Office.Interop.PowerPoint.Slide>().Select(s => s.Shapes[s.Shapes.Count].TextFrame.TextRange.Text));
            // The remaining slides also lose their language tag.
            Assert.All(pres.Slides.Cast<Microsoft.Office.Interop.PowerPoint.Slide>(), s => Assert.Equal("", s.Tags["RENDAVO_TRANSLATION_LANGUAGE"] ?? ""));

            // The slides are tagged again to test the other command; afterwards only the "source"
            // slide s2 is left.
            pres.Slides[1].Tags.Add("RENDAVO_TRANSLATION_LANGUAGE", "source");
            pres.Slides[2].Tags.Add("RENDAVO_TRANSLATION_LANGUAGE", "fr");
            host.Click("telteZo.AIWizard.ShowAITranslationRemoveTranslatedSlides-1");
            Assert.Equal(new[] { "s2" }, pres.Slides.Cast<Microsoft.Office.Interop.PowerPoint.Slide>().Select(s => s.Shapes[s.Shapes.Count].TextFrame.TextRange.Text));
        }

        internal static System.Collections.Generic.IEnumerable<string> Texts(Control control)
        {
            // The control's own text first, then its children depth-first.
            return new[] { control.Text }.Concat(control.Controls.Cast<Control>().SelectMany(Texts));
        }
    }
}
