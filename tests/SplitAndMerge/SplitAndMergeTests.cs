using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using Tests.Start;
using Xunit;

namespace Tests.SplitAndMerge
{
    /// <summary>
    /// Splitting a text box at the caret and merging text boxes into the first.
    /// </summary>
    [Collection("AddIn")]
    public class SplitAndMergeTests
    {
        private readonly AddInHost host;
        private readonly Presentation pres;
        private readonly Slide slide;
        private readonly int count;

        public SplitAndMergeTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
            pres = host.App.Presentations.Add();
            slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]);
            host.App.ActiveWindow.View.GotoSlide(1);
            // Counted after the slide is added, so the assertions below count only the shapes each
            // test adds on top of the layout's own.
            count = slide.Shapes.Count;
        }

        private Shape TextBox(string text, float top)
        {
            var box = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 100, top, 200, 40);
            box.TextFrame.TextRange.Text = text;
            return box;
        }

        [Fact]
        public void SplitTextBoxMovesTheTextAfterTheCaretIntoANewBoxBelow()
        {
            var box = TextBox("Hello World", 50);
            var above = TextBox("Above", 300);
            // A zero-length range before the 7th character puts the caret between "Hello " (6
            // characters) and "World".
            box.TextFrame.TextRange.Characters(7, 0).Select();
            host.Click("telteZo.SplitAndMerge.SplitTextBox-1");
            // The two boxes added here plus the one the split creates.
            Assert.Equal(count + 3, slide.Shapes.Count);
            // Single needs the new box to be the only shape whose top lies strictly between the
            // boxes at 50 and 300, layout shapes included.
            var split = slide.Shapes.Cast<Shape>().Single(s => s.Top > 50 && s.Top < 300);
            Assert.Equal("Hello ", box.TextFrame.TextRange.Text);
            Assert.Equal("World", split.TextFrame.TextRange.Text);
            // The new box starts exactly at the original's bottom edge, compared to 2 decimal
            // places.
            Assert.Equal(box.Top + box.Height, split.Top, 2);
            Assert.Equal(box.Left, split.Left, 2);
            Assert.Equal(box.Width, split.Width, 2);
            // The new box sits directly above the original in the z-order.
            Assert.Equal(box.ZOrderPosition + 1, split.ZOrderPosition);
        }

        [Fact]
        public void SplitTextBoxRefusesTheCaretAtTheStart()
        {
            var box = TextBox("Hello World", 50);
            // Caret before the first character, so the original box would be left with no text.
            box.TextFrame.TextRange.Characters(1, 0).Select();
            string message = null;
            AddInHost.WhenFormOpens<telteZo.Forms.Message>(form =>
            {
                message = form.Controls.Find("TextLabel", true).Single().Text;
                // Setting DialogResult closes the modal message, so the click can return.
                form.DialogResult = DialogResult.OK;
            });
            host.Click("telteZo.SplitAndMerge.SplitTextBox-1");
            Assert.Equal("SplitTextBox_InvalidCursorPositionWarning", message);
            // Only the test's own box: a refused split adds nothing and leaves the text whole.
            Assert.Equal(count + 1, slide.Shapes.Count);
            Assert.Equal("Hello World", box.TextFrame.TextRange.Text);
        }

        [Fact]
        public void MergeTextBoxesJoinsTheTextsAndDeletesTheOthersOnSave()
        {
            var first = TextBox("A", 50);
            var second = TextBox("B", 150);
            // Only the second box is bold, so the merge must carry each paragraph's formatting
            // with it.
            second.TextFrame2.TextRange.Font.Bold = MsoTriState.msoTrue;
            first.Select();
            // msoFalse adds to the selection instead of replacing it.
            second.Select(MsoTriState.msoFalse);
            host.Click("telteZo.SplitAndMerge.MergeTextBoxes-1");
            // The texts become paragraphs, joined by PowerPoint's paragraph mark "\r".
            Assert.Equal("A\rB", first.TextFrame.TextRange.Text);
            Assert.Equal(MsoTriState.msoTrue, first.TextFrame2.TextRange.Paragraphs[2].Font.Bold);
            Assert.Equal(MsoTriState.msoFalse, first.TextFrame2.TextRange.Paragraphs[1].Font.Bold);
            // The merged box is hidden, not deleted, and is still counted until the presentation
            // is saved.
            Assert.Equal(MsoTriState.msoFalse, second.Visible);
            Assert.Equal(count + 2, slide.Shapes.Count);
        }

        [Fact]
        public void MergedBoxesGoWhenThePresentationOfTheirPaneIsSaved()
        {
            var first = TextBox("A", 50);
            var second = TextBox("B", 150);
            var third = TextBox("C", 250);
            first.Select();
            second.Select(MsoTriState.msoFalse);
            third.Select(MsoTriState.msoFalse);
            // The same command run from the pane module's button instead of the ribbon.
            var button = (Button)telteZo.TaskPaneManager.GetCurrentTaskPane().Modules["SplitAndMerge"].FindControl("MergeTextBoxes");
            button.PerformClick();
            Assert.Equal("A\rB\rC", first.TextFrame.TextRange.Text);
            Assert.Equal(count + 3, slide.Shapes.Count);
            pres.SaveAs(System.IO.Path.Combine(ProgramFolder.Root, "merged.pptx"));
            // Saving deletes the hidden boxes. The first box is left as the last shape.
            Assert.Equal(count + 1, slide.Shapes.Count);
            Assert.Same(first, slide.Shapes[count + 1]);
        }

        [Fact]
        public void BoxesBroughtBackByUndoStayWhenSaved()
        {
            var first = TextBox("A", 50);
            var second = TextBox("B", 150);
            first.Select();
            second.Select(MsoTriState.msoFalse);
            var button = (Button)telteZo.TaskPaneManager.GetCurrentTaskPane().Modules["SplitAndMerge"].FindControl("MergeTextBoxes");
            button.PerformClick();
            // Undo makes the hidden box visible again, so the save must no longer delete it.
            host.App.Undo();
            Assert.Equal(MsoTriState.msoTrue, second.Visible);
            pres.SaveAs(System.IO.Path.Combine(ProgramFolder.Root, "undone.pptx"));
            Assert.Equal(count + 2, slide.Shapes.Count);
            Assert.Equal("B", second.TextFrame.TextRange.Text);
        }
    }
}
