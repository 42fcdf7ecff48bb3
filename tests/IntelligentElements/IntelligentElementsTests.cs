using System.IO;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using Tests.Start;
using Xunit;

namespace Tests.IntelligentElements
{
    /// <summary>
    /// IntelligentElements as the host's save events drive it: field placeholders in tagged texts
    /// are filled, and the first slide's title goes into the Title property.
    /// </summary>
    [Collection("AddIn")]
    public class IntelligentElementsTests
    {
        private readonly AddInHost host;

        public IntelligentElementsTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        /// <summary>
        /// Slide i is added at position i, so the slides keep their order.
        /// </summary>
        private Presentation Deck(int slides)
        {
            var pres = host.App.Presentations.Add();
            for (int i = 1; i <= slides; i++)
                pres.Slides.AddSlide(i, pres.SlideMaster.CustomLayouts[1]);
            return pres;
        }

        /// <summary>
        /// Saving is what fires the save events that fill the fields. The Decks folder is created
        /// if it is missing.
        /// </summary>
        private static string SaveAs(Presentation pres, string name)
        {
            var dir = Path.Combine(ProgramFolder.Root, "Decks");
            Directory.CreateDirectory(dir);
            pres.SaveAs(Path.Combine(dir, name));
            return dir;
        }

        [Fact]
        public void FieldsAreFilledWhenTheDeckIsSaved()
        {
            var pres = Deck(3);
            var box = pres.Slides[2].Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 10, 10, 200, 50);
            // With the file Deck.pptx, slide 2 of 3 gives "Deck 2/3": the name without extension,
            // the slide's number and the slide count.
            box.Tags.Add("rendavo_intelligent_element", "{NameNoExt} {SlideNo}/{TotalSlideNo}");
            SaveAs(pres, "Deck.pptx");

            Assert.Equal("Deck 2/3", box.TextFrame2.TextRange.Text);
        }

        [Fact]
        public void RegexFieldReplacesOnlyTheMatchedPart()
        {
            var pres = Deck(3);
            var box = pres.Slides[1].Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 10, 10, 200, 50);
            box.TextFrame2.TextRange.Text = "v1 draft";
            // The tag holds a pattern and a value split by ¶. Only the captured group is replaced,
            // so "v" and " draft" stay.
            box.Tags.Add("rendavo_intelligent_element_regex", "v(\\d+)¶{TotalSlideNo}");
            SaveAs(pres, "Regex.pptx");

            Assert.Equal("v3 draft", box.TextFrame2.TextRange.Text);
        }

        [Fact]
        public void RegexFieldReplacesEveryMatchInPlace()
        {
            var pres = Deck(10);
            var box = pres.Slides[1].Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 10, 10, 200, 50);
            box.TextFrame2.TextRange.Text = "v1 and v2";
            // Both matches get the value. Ten slides make it two digits, so the text grows where
            // each match was.
            box.Tags.Add("rendavo_intelligent_element_regex", "v(\\d+)¶{TotalSlideNo}");
            SaveAs(pres, "Regex2.pptx");

            Assert.Equal("v10 and v10", box.TextFrame2.TextRange.Text);
        }

        [Fact]
        public void ForceOnlyFieldIsLeftAsItIs()
        {
            var pres = Deck(1);
            var box = pres.Slides[1].Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 10, 10, 200, 50);
            box.TextFrame2.TextRange.Text = "old";
            box.Tags.Add("rendavo_intelligent_element", "{TotalSlideNo}");
            // With the ForceOnly flag, a plain save leaves the text alone.
            box.Tags.Add("rendavo_intelligent_element_flags", "ForceOnly");
            SaveAs(pres, "Force.pptx");

            Assert.Equal("old", box.TextFrame2.TextRange.Text);
        }

        [Fact]
        public void FirstSlideTitleBecomesTheTitleProperty()
        {
            // The setting is turned off again in finally so the other tests save without touching
            // the Title property.
            Settings.Write("updateTitleProperty", true);
            try
            {
                var pres = Deck(2);
                // Placeholder 1 of this layout is the title whose text becomes the property.
                pres.Slides[1].Shapes.Placeholders[1].TextFrame2.TextRange.Text = "Quarterly report";
                SaveAs(pres, "Title.pptx");

                Assert.Equal("Quarterly report", (string)pres.BuiltInDocumentProperties["Title"].Value);
            }
            finally
            {
                Settings.Write("updateTitleProperty", false);
            }
        }
    }
}
