using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using telteZo.Forms;
using Message = telteZo.Forms.Message;
using telteZo.Modules.ExpertTools;
using Tests.Start;
using Xunit;

namespace Tests.ExpertTools
{
    /// <summary>
    /// The expert tools through ribbon clicks: texts replaced or deleted, black-and-white mode,
    /// a shape sliced or multiplied, a deck rebuilt on a template of its style.
    /// </summary>
    [Collection("AddIn")]
    public class ExpertToolsTests
    {
        private readonly AddInHost host;

        public ExpertToolsTests(AddInHost host)
        {
            this.host = host;
            // xUnit makes a new instance for each test, so every test runs with the license status
            // set to valid.
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        private static T Find<T>(Control form, string name) where T : Control
        {
            // Searches nested controls too. Single throws unless exactly one control of that name
            // has type T.
            return form.Controls.Find(name, true).OfType<T>().Single();
        }

        /// <summary>Two slides with a text box "a" and an empty one each.</summary>
        private Presentation TwoSlidesWithTexts()
        {
            var pres = host.App.Presentations.Add();
            for (int i = 1; i <= 2; i++)
            {
                var slide = pres.Slides.AddSlide(i, pres.SlideMaster.CustomLayouts[1]);
                // The filled box is added before the empty one, so Added gives index 0 for "a" and
                // index 1 for the empty box.
                slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, 100, 50).TextFrame.TextRange.Text = "a";
                slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, 100, 100, 50);
            }
            return pres;
        }

        /// <summary>The shapes a test added (the layout's placeholders left out).</summary>
        private static Shape[] Added(Slide slide)
        {
            // The layout's placeholders are left out so that their texts do not enter Texts.
            return slide.Shapes.Cast<Shape>().Where(s => s.Type != MsoShapeType.msoPlaceholder).ToArray();
        }

        private static string[] Texts(Presentation pres)
        {
            // Read slide by slide, so two slides give "a", "", "a", "".
            return pres.Slides.Cast<Slide>().SelectMany(Added).Select(s => s.TextFrame.TextRange.Text).ToArray();
        }

        [Fact]
        public void ReplaceAllTextsOfTheSelectedSlides()
        {
            var pres = TwoSlidesWithTexts();
            // Range without arguments selects every slide.
            pres.Slides.Range().Select();
            AddInHost.WhenFormOpens<TextInput>(form =>
            {
                // The question follows the input, and No leaves empty texts as they are.
                AddInHost.WhenFormOpens<Message>(question => question.DialogResult = DialogResult.No);
                Find<TextEdit>(form, "InputEdit").Text = "x";
                Find<SimpleButton>(form, "OkButton").PerformClick();
            });
            host.Click("telteZo.ExpertTools.DeleteOrReplaceAllTexts-1");
            // Empty texts stay empty unless asked for.
            Assert.Equal(new[] { "x", "", "x", "" }, Texts(pres));
        }

        [Fact]
        public void ReplacingIncludesEmptyTextsWhenAsked()
        {
            var pres = TwoSlidesWithTexts();
            pres.Slides.Range().Select();
            AddInHost.WhenFormOpens<TextInput>(form =>
            {
                AddInHost.WhenFormOpens<Message>(question => question.DialogResult = DialogResult.Yes);
                Find<TextEdit>(form, "InputEdit").Text = "x";
                Find<SimpleButton>(form, "OkButton").PerformClick();
            });
            host.Click("telteZo.ExpertTools.DeleteOrReplaceAllTexts-1");
            Assert.Equal(new[] { "x", "x", "x", "x" }, Texts(pres));
        }

        [Fact]
        public void DeleteAllTextsOfTheSelectedShapesOnly()
        {
            var pres = TwoSlidesWithTexts();
            host.App.ActiveWindow.View.GotoSlide(1);
            // Only slide 1's "a" box is selected, so slide 2 keeps its "a".
            Added(pres.Slides[1])[0].Select();
            host.Click("telteZo.ExpertTools.DeleteAllTexts-1");
            Assert.Equal(new[] { "", "", "a", "" }, Texts(pres));
        }

        [Fact]
        public void BlackAndWhiteModeOfTheWholePresentation()
        {
            var pres = TwoSlidesWithTexts();
            // With nothing selected, the mode covers all slides and their backgrounds.
            host.App.ActiveWindow.Selection.Unselect();
            AddInHost.WhenFormOpens<SetBlackAndWhiteModeForm>(form =>
            {
                AddInHost.WhenFormOpens<Message>(info => info.DialogResult = DialogResult.OK);
                Find<SimpleButton>(form, "OkButton").PerformClick();
            });
            host.Click("telteZo.ExpertTools.SetBlackAndWhiteMode-1");
            foreach (Slide slide in pres.Slides)
            {
                Assert.Equal(MsoBlackWhiteMode.msoBlackWhiteGrayScale, slide.Background.BlackWhiteMode);
                // Placeholders included.
                Assert.All(slide.Shapes.Cast<Shape>(), s => Assert.Equal(MsoBlackWhiteMode.msoBlackWhiteGrayScale, s.BlackWhiteMode));
            }
        }

        [Fact]
        public void BlackAndWhiteModeOfSelectedShapesLeavesTheBackground()
        {
            var pres = TwoSlidesWithTexts();
            host.App.ActiveWindow.View.GotoSlide(1);
            Added(pres.Slides[1])[1].Select();
            AddInHost.WhenFormOpens<SetBlackAndWhiteModeForm>(form =>
            {
                AddInHost.WhenFormOpens<Message>(info => info.DialogResult = DialogResult.OK);
                // With shapes selected, the background option is disabled.
                Assert.False(Find<Control>(form, "SlideBackgroundEdit").Enabled);
                ((ComboBoxEdit)Find<Control>(form, "ShapesEdit")).SelectedIndex = 7;
                Find<SimpleButton>(form, "OkButton").PerformClick();
            });
            host.Click("telteZo.ExpertTools.SetBlackAndWhiteMode-1");
            Assert.Equal(MsoBlackWhiteMode.msoBlackWhiteBlack, Added(pres.Slides[1])[1].BlackWhiteMode);
            // The unselected box and the background stay automatic.
            Assert.Equal(MsoBlackWhiteMode.msoBlackWhiteAutomatic, Added(pres.Slides[1])[0].BlackWhiteMode);
            Assert.Equal(MsoBlackWhiteMode.msoBlackWhiteAutomatic, pres.Slides[1].Background.BlackWhiteMode);
        }

        private Shape OneShape(out Slide slide)
        {
            var pres = host.App.Presentations.Add();
            slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]);
            // A 300 x 200 rectangle at the origin, from which the slice and multiply numbers below
            // derive.
            var shape = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 300, 200);
            shape.Select();
            return shape;
        }

        private void SliceOrMultiply(bool slice, int rows, int columns, decimal spacing)
        {
            AddInHost.WhenFormOpens<SliceOrMultiplyShapeForm>(form =>
            {
                Find<CheckEdit>(form, "SliceRadio").Checked = slice;
                Find<CheckEdit>(form, "MultiplyRadio").Checked = !slice;
                Find<SpinEdit>(form, "RowsEdit").EditValue = rows;
                Find<SpinEdit>(form, "ColumnsEdit").EditValue = columns;
                // Points, so the spacing counts as given.
                Find<ComboBoxEdit>(form, "RowSpacingUnit").EditValue = "pt";
                Find<ComboBoxEdit>(form, "ColumnSpacingUnit").EditValue = "pt";
                form.RowSpacingEdit.Value = spacing;
                form.ColumnSpacingEdit.Value = spacing;
                Find<SimpleButton>(form, "OkButton").PerformClick();
            });
            host.Click("telteZo.ExpertTools.SliceOrMultiplyShape-1");
        }

        [Fact]
        public void SliceAShapeIntoRowsAndColumns()
        {
            OneShape(out var slide);
            SliceOrMultiply(true, 2, 3, 15);
            // Three columns with two 15 pt gaps: (300 - 30) / 3 = 90 wide, at 0, 105 and 210. Two
            // rows with one gap: (200 - 15) / 2 = 92.5 high, at 0 and 107.5.
            var pieces = Added(slide).Select(s => (s.Left, s.Top, s.Width, s.Height)).OrderBy(p => p.Top).ThenBy(p => p.Left).ToArray();
            Assert.Equal(new[]
            {
                (0f, 0f, 90f, 92.5f), (105f, 0f, 90f, 92.5f), (210f, 0f, 90f, 92.5f),
                (0f, 107.5f, 90f, 92.5f), (105f, 107.5f, 90f, 92.5f), (210f, 107.5f, 90f, 92.5f),
            }, pieces);
        }

        [Fact]
        public void MultiplyAShapeKeepsItsSize()
        {
            OneShape(out var slide);
            SliceOrMultiply(false, 1, 3, 15);
            // Copies step by width plus spacing, 300 + 15 = 315, so they sit at 0, 315 and 630.
            Assert.Equal(new[] { 0f, 315f, 630f }, Added(slide).Select(s => s.Left).OrderBy(l => l).ToArray());
            Assert.All(Added(slide), s => Assert.Equal((300f, 200f), (s.Width, s.Height)));
        }

        [Fact]
        public void SliceNeedsExactlyOneShape()
        {
            var shape = OneShape(out var slide);
            slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 400, 0, 10, 10);
            // Two shapes selected.
            slide.Shapes.Range().Select();
            int count = slide.Shapes.Count;
            string info = null;
            AddInHost.WhenFormOpens<Message>(message =>
            {
                info = Find<Control>(message, "TextLabel").Text;
                message.DialogResult = DialogResult.OK;
            });
            host.Click("telteZo.ExpertTools.SliceOrMultiplyShape-1");
            // The message shows the text's key, and nothing was sliced.
            Assert.Equal("SliceOrMultiplyShape_InvalidSelection", info);
            Assert.Equal(count, slide.Shapes.Count);
        }

        [Fact]
        public void AnInvalidMasterIsFixedByCopyingTheSlidesIntoTheTemplate()
        {
            var pres = TwoSlidesWithTexts();
            var path = System.IO.Path.Combine(ProgramFolder.Root, "Invalid.pptx");
            // The style tag matches the style folder "A" set up below.
            pres.Tags.Add("RENDAVO_STYLE_ID", "A");
            pres.SaveAs(path);
            using (new Tests.PresentationCommands.StyleFolder(host.App, "A"))
            {
                AddInHost.WhenFormOpens<FixInvalidMasterForm>(form =>
                {
                    Find<CheckEdit>(form, "CopySlidesRadio").Checked = true;
                    Find<SimpleButton>(form, "OkButton").PerformClick();
                }, form => form.Template != null);
                host.Click("telteZo.ExpertTools.FixInvalidMaster-1");
            }
            // The fixed deck is saved under the original path as a further presentation, and Last
            // takes the newest.
            var fixedDeck = host.App.Presentations.Cast<Presentation>().Last(p => p.FullName == path && p != pres);
            Assert.Equal("A", fixedDeck.Tags["RENDAVO_STYLE_ID"]);
            Assert.Equal(2, fixedDeck.Slides.Count);
            Assert.Equal(2, Texts(fixedDeck).Count(t => t == "a"));
            Assert.Contains(fixedDeck.Slides[1].Shapes.Cast<Shape>(), s => s.Name == "rendavoFixInvalidMaster");
            // The original is kept beside it as exactly one backup.
            Assert.Single(System.IO.Directory.GetFiles(ProgramFolder.Root, "Invalid_backup_*.pptx"));
        }
    }
}
