using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using Tests.Start;
using Xunit;

namespace Tests.Review
{
    /// <summary>
    /// Review's jobs: page badges, finding the next comment, deleting all comments, and inserting
    /// comments and stickers from the style's hidden element menu.
    /// </summary>
    [Collection("AddIn")]
    public class ReviewTests
    {
        private readonly AddInHost host;

        public ReviewTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        /// <summary>
        /// Adds the given number of slides, all on custom layout 4, to a new presentation. Slide
        /// indexes start at 1.
        /// </summary>
        private Presentation NewPresentation(int slides)
        {
            var pres = host.App.Presentations.Add();
            for (int i = 1; i <= slides; i++)
            {
                pres.Slides.AddSlide(i, pres.SlideMaster.CustomLayouts[4]);
            }
            return pres;
        }

        /// <summary>
        /// A rectangle tagged RENDAVO_COMMENT with the value "1". The review commands below treat
        /// such a shape as a comment.
        /// </summary>
        private static Shape Comment(Slide slide, string name)
        {
            var shape = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 50, 50);
            shape.Name = name;
            shape.Tags.Add("RENDAVO_COMMENT", "1");
            return shape;
        }

        [Fact]
        public void PageBadgesSitBottomRightOncePerSlide()
        {
            var pres = NewPresentation(3);
            host.Click("telteZo.Review.InsertPageNumbers-1");
            // The second click must not add a second badge to a slide, which Single below checks.
            host.Click("telteZo.Review.InsertPageNumbers-1");
            foreach (Slide slide in pres.Slides)
            {
                var badge = slide.Shapes.Cast<Shape>().Single(s => s.Tags["rendavo_page_number"] == "1");
                Assert.Equal(21.26f, badge.Width, 2);
                Assert.Equal(14.17f, badge.Height, 2);
                // 938.74 + 21.26 = 960 and 525.83 + 14.17 = 540, so the badge's right and bottom
                // edges end at 960 and 540.
                Assert.Equal(938.74f, badge.Left, 2);
                Assert.Equal(525.83f, badge.Top, 2);
                Assert.Equal(slide.SlideNumber.ToString(), badge.TextFrame2.TextRange.Text);
                Assert.Equal(8f, badge.TextFrame2.TextRange.Font.Size);
            }

            host.Click("telteZo.Review.DeletePageNumbers-1");
            // The slides hold nothing but badges, so a count of zero shows every badge was
            // removed.
            Assert.All(pres.Slides.Cast<Slide>(), s => Assert.Equal(0, s.Shapes.Count));
        }

        [Fact]
        public void FindNextCyclesThroughTheComments()
        {
            var pres = NewPresentation(3);
            Comment(pres.Slides[1], "A");
            // An untagged rectangle on slide 2, which finding the next comment must pass over.
            pres.Slides[2].Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 50, 50);
            Comment(pres.Slides[3], "B");
            var found = Enumerable.Range(0, 4).Select(_ =>
            {
                host.Click("telteZo.Review.FindNextComment-1");
                return host.App.ActiveWindow.Selection.ShapeRange[1].Name + ((Slide)host.App.ActiveWindow.View.Slide).SlideIndex;
            }).ToList();
            // After B on the last slide, the search wraps round to A on the first slide.
            Assert.Equal(new[] { "A1", "B3", "A1", "B3" }, found);
        }

        [Fact]
        public void DeleteAllRemovesTheCommentsOnlyWhenConfirmed()
        {
            var pres = NewPresentation(2);
            Comment(pres.Slides[1], "A");
            Comment(pres.Slides[1], "B");
            Comment(pres.Slides[2], "C");
            var other = pres.Slides[2].Shapes.AddShape(MsoAutoShapeType.msoShapeOval, 0, 0, 5, 5);

            // Answering No must leave all four shapes in place, the three comments and the oval.
            AddInHost.WhenFormOpens<telteZo.Forms.Message>(form => form.DialogResult = DialogResult.No);
            host.Click("telteZo.Review.DeleteAllComments-1");
            Assert.Equal(4, pres.Slides[1].Shapes.Count + pres.Slides[2].Shapes.Count);

            AddInHost.WhenFormOpens<telteZo.Forms.Message>(form => form.DialogResult = DialogResult.Yes);
            host.Click("telteZo.Review.DeleteAllComments-1");
            Assert.Equal(0, pres.Slides[1].Shapes.Count);
            // Only the tagged shapes go. The untagged oval stays as the same object and is now the
            // slide's only shape.
            Assert.Same(other, pres.Slides[2].Shapes[1]);
            Assert.Equal(1, pres.Slides[2].Shapes.Count);
        }

        /// <summary>The style's element file with one text box tagged as a comment or sticker.</summary>
        private void Element(string id, string tag, string text)
        {
            var element = host.App.Presentations.Add();
            var box = element.Slides.AddSlide(1, element.SlideMaster.CustomLayouts[4]).Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 10, 20, 100, 30);
            box.Name = id;
            box.TextFrame.TextRange.Text = text;
            box.Tags.Add(tag, text);
            Directory.CreateDirectory(Path.Combine(TestStyle.Folder, "ElementWizard"));
            element.SaveAs(Path.Combine(TestStyle.Folder, "ElementWizard", id + ".pptx"));
            element.Close();
        }

        [Fact]
        public void CommentsAndStickersComeFromTheHiddenElementMenu()
        {
            TestStyle.Install(host.App, ("ElementWizard.xml", System.Text.Encoding.UTF8.GetBytes(
                "<rendavo><menu id=\"m\" hidden=\"1\" thumbs=\"0\"><item id=\"Comment1\" name=\"Note\"/><item id=\"StickerDraft\" name=\"Draft\"/><item id=\"StickerFinal\" name=\"Final\" replace=\"Draft\"/></menu></rendavo>")));
            try
            {
                Element("Comment1", "RENDAVO_COMMENT", "Note");
                Element("StickerDraft", "RENDAVO_STICKER", "Draft");
                Element("StickerFinal", "RENDAVO_STICKER", "Final");
                var pres = NewPresentation(1);
                var shapes = pres.Slides[1].Shapes;
                // The inserts go to the slide in view, so slide 1 is shown before any click.
                host.App.ActiveWindow.View.GotoSlide(1);

                // The sticker menu's content lists each item's name as its label and its id as its
                // tag.
                Assert.Contains("label=\"Draft\" tag=\"StickerDraft\"", host.AddIn.GetContent(new AddInHost.RibbonControl("telteZo.Review.InsertStickerMenu-1", "", null)));
                host.Click("telteZo.Review.InsertComment-1");
                var comment = shapes.Cast<Shape>().Single(s => s.Name == "Comment1");
                // The caret after the comment's text.
                var caret = host.App.ActiveWindow.Selection.TextRange2;
                Assert.Same(comment, host.App.ActiveWindow.Selection.ShapeRange[1]);
                // Start 5 with length 0 is an empty range just past the four letters of "Note",
                // since text positions start at 1.
                Assert.Equal(new[] { 5, 0 }, new[] { caret.Start, caret.Length });

                host.Click("telteZo.Review.InsertSticker-1", "StickerDraft");
                // The pane's menu of stickers.
                var button = (telteZo.Controls.TaskPaneSplitButton)telteZo.TaskPaneManager.GetCurrentTaskPane().Modules["Review"].FindControl("InsertSticker");
                button.DropMenu.Show();
                button.DropMenu.Items.Cast<ToolStripItem>().Single(i => i.Text == "Final").PerformClick();
                button.DropMenu.Close();
                Assert.Equal(new[] { "Comment1", "StickerFinal" }, shapes.Cast<Shape>().Select(s => s.Name));
            }
            finally
            {
                // The style is removed even when an assertion fails, so later tests in the
                // collection never see it.
                TestStyle.Remove();
            }
        }
    }
}
