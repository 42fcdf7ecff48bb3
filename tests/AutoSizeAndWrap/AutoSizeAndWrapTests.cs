using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using Tests.Start;
using Xunit;

namespace Tests.AutoSizeAndWrap
{
    /// <summary>
    /// Auto-fit and word wrap toggle on the selected shape.
    /// </summary>
    [Collection("AddIn")]
    public class AutoSizeAndWrapTests
    {
        private readonly AddInHost host;

        public AutoSizeAndWrapTests(AddInHost host)
        {
            this.host = host;
            // Each test's commands run only with a valid licence, so the status is set for every
            // test.
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        private Shape SelectedShape()
        {
            var pres = host.App.Presentations.Add();
            var slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[4]);
            host.App.ActiveWindow.View.GotoSlide(1);
            var shape = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 10, 10, 100, 50);
            shape.Select();
            return shape;
        }

        [Fact]
        public void AutoFitTogglesOnEverySelectedShape()
        {
            var shape = SelectedShape();
            var box = ((Slide)shape.Parent).Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 10, 100, 100, 50);
            // msoFalse adds the text box to the selection, so the command sees two shapes.
            box.Select(MsoTriState.msoFalse);
            // The rectangle starts with no auto-fit, so the first click turns fit-to-text on for
            // both shapes and the second turns it off again.
            shape.TextFrame.AutoSize = PpAutoSize.ppAutoSizeNone;
            host.Click("telteZo.AutoSizeAndWrap.AutoSizeForm-1");
            Assert.Equal(new[] { PpAutoSize.ppAutoSizeShapeToFitText, PpAutoSize.ppAutoSizeShapeToFitText }, new[] { shape.TextFrame.AutoSize, box.TextFrame.AutoSize });
            host.Click("telteZo.AutoSizeAndWrap.AutoSizeForm-1");
            Assert.Equal(new[] { PpAutoSize.ppAutoSizeNone, PpAutoSize.ppAutoSizeNone }, new[] { shape.TextFrame.AutoSize, box.TextFrame.AutoSize });
        }

        [Fact]
        public void WordWrapToggles()
        {
            var shape = SelectedShape();
            shape.TextFrame.WordWrap = MsoTriState.msoFalse;
            host.Click("telteZo.AutoSizeAndWrap.WrapText-1");
            Assert.Equal(MsoTriState.msoTrue, shape.TextFrame.WordWrap);
            host.Click("telteZo.AutoSizeAndWrap.WrapText-1");
            Assert.Equal(MsoTriState.msoFalse, shape.TextFrame.WordWrap);
        }

        [Fact]
        public void NothingChangesWithoutASelection()
        {
            var shape = SelectedShape();
            // WordWrap is set only after the selection is cleared. An unchanged value therefore
            // shows that the command left the shape alone.
            host.App.ActiveWindow.Selection.Unselect();
            shape.TextFrame.WordWrap = MsoTriState.msoFalse;
            bool told = false;
            // The command tells the user instead of acting. The message is answered with OK so
            // that Click returns.
            AddInHost.WhenFormOpens<telteZo.Forms.Message>(form => { told = true; form.DialogResult = System.Windows.Forms.DialogResult.OK; });
            host.Click("telteZo.AutoSizeAndWrap.WrapText-1");
            Assert.True(told);
            Assert.Equal(MsoTriState.msoFalse, shape.TextFrame.WordWrap);
        }
    }
}
