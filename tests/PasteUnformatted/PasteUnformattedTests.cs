using System.Windows.Forms;
using Microsoft.Office.Core;
using telteZo.Core;
using Tests.Start;
using Xunit;

namespace Tests.PasteUnformatted
{
    /// <summary>
    /// The clipboard's text replaces the selected text, the caret after it.
    /// </summary>
    [Collection("AddIn")]
    public class PasteUnformattedTests
    {
        private readonly AddInHost host;

        public PasteUnformattedTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        private Microsoft.Office.Interop.PowerPoint.Shape TextWithWorldSelected()
        {
            var pres = host.App.Presentations.Add();
            var slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[4]);
            host.App.ActiveWindow.View.GotoSlide(1);
            var box = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 10, 10, 200, 50);
            box.TextFrame.TextRange.Text = "Hello World";
            // Characters is 1-based, so (7, 5) selects "World" in "Hello World" (positions 7 to
            // 11).
            box.TextFrame.TextRange.Characters(7, 5).Select();
            return box;
        }

        [Fact]
        public void ClipboardTextReplacesTheSelection()
        {
            var box = TextWithWorldSelected();
            Clipboard.SetText("Earth");
            host.Click("telteZo.PasteUnformatted.PasteUnformatted-1");
            Assert.Equal("Hello Earth", box.TextFrame.TextRange.Text);
            var caret = host.App.ActiveWindow.Selection.TextRange;
            // "Hello " is 6 characters and "Earth" is 5, so the caret sits after character 11, at
            // 1-based start 12, with nothing selected.
            Assert.Equal(12, caret.Start);
            Assert.Equal(0, caret.Length);
        }

        [Fact]
        public void AnEmptyClipboardLeavesTheText()
        {
            var box = TextWithWorldSelected();
            // With no text on the clipboard, the command must leave the selected "World" in place.
            Clipboard.Clear();
            host.Click("telteZo.PasteUnformatted.PasteUnformatted-1");
            Assert.Equal("Hello World", box.TextFrame.TextRange.Text);
        }
    }
}
