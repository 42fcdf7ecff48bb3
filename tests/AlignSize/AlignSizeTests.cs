using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using Tests.Start;
using Xunit;

namespace Tests.AlignSize
{
    /// <summary>
    /// Resizing against the last selected shape (the master) or against the slide.
    /// </summary>
    [Collection("AddIn")]
    public class AlignSizeTests
    {
        private readonly AddInHost host;

        public AlignSizeTests(AddInHost host)
        {
            this.host = host;
        }

        /// <summary>
        /// Builds a new presentation with one slide and one rectangle per bounds entry, given as
        /// left, top, width, height. The shapes are selected in that order, so the last one is the
        /// master.
        /// </summary>
        private Shape[] Shapes(params float[][] bounds)
        {
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
            var pres = host.App.Presentations.Add();
            var slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]);
            host.App.ActiveWindow.View.GotoSlide(1);
            var shapes = new Shape[bounds.Length];
            for (int i = 0; i < bounds.Length; i++)
            {
                shapes[i] = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, bounds[i][0], bounds[i][1], bounds[i][2], bounds[i][3]);
                // The first Select replaces any earlier selection and each later one adds to it.
                // The selection order is what makes the last shape the master.
                shapes[i].Select(i == 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse);
            }
            return shapes;
        }

        [Fact]
        public void AlignWidthTakesTheMastersWidth()
        {
            var s = Shapes(new float[] { 0, 0, 100, 50 }, new float[] { 200, 0, 50, 80 });
            host.Click("telteZo.AlignSize.AlignWidth-1");
            // The master is 50 wide, so the first shape goes from 100 to 50 wide and keeps its
            // height of 50.
            Assert.Equal(50, s[0].Width, 2);
            Assert.Equal(50, s[0].Height, 2);
            // The master keeps its own width.
            Assert.Equal(50, s[1].Width, 2);
        }

        [Fact]
        public void StretchMovesTheEdgeOntoTheMastersEdge()
        {
            var s = Shapes(new float[] { 0, 0, 100, 50 }, new float[] { 200, 0, 50, 80 });
            host.Click("telteZo.AlignSize.StretchRight-1");
            // The right edge moves onto the master's right edge at 200 + 50 = 250. The left edge
            // stays at 0, so the width becomes 250.
            Assert.Equal(250, s[0].Width, 2);
            Assert.Equal(0, s[0].Left, 2);
        }

        [Fact]
        public void FillReachesUpToTheMaster()
        {
            var s = Shapes(new float[] { 0, 0, 100, 50 }, new float[] { 200, 0, 50, 80 });
            host.Click("telteZo.AlignSize.FillRight-1");
            // The right edge reaches the master's left edge at 200, so the width becomes 200. The
            // master itself does not move.
            Assert.Equal(200, s[0].Width, 2);
            Assert.Equal(200, s[1].Left, 2);
        }

        [Fact]
        public void FillOfOneShapeStretchesToTheSlide()
        {
            var s = Shapes(new float[] { 100, 0, 100, 50 });
            host.Click("telteZo.AlignSize.FillRight-1");
            // With no master the slide edge is the target: slide width minus the left of 100.
            Assert.Equal(host.App.ActivePresentation.PageSetup.SlideWidth - 100, s[0].Width, 2);
        }

        [Fact]
        public void SetWidthToHeightSquaresAroundTheCentre()
        {
            var s = Shapes(new float[] { 0, 0, 100, 50 }, new float[] { 200, 0, 50, 80 });
            host.Click("telteZo.AlignSize.SetWidthToHeight-1");
            // The width takes the height of 50 and the centre stays at 50, so left = 50 - 25 = 25.
            Assert.Equal(50, s[0].Width, 2);
            Assert.Equal(25, s[0].Left, 2);
            // Set acts on every selected shape, the last one too.
            Assert.Equal(80, s[1].Width, 2);
            // The centre stays at 200 + 25 = 225, so left = 225 - 80 / 2 = 185.
            Assert.Equal(185, s[1].Left, 2);
        }

        [Fact]
        public void IncreaseAndDecreaseStepByAMillimetre()
        {
            var s = Shapes(new float[] { 0, 0, 100, 50 });
            host.Click("telteZo.AlignSize.IncreaseWidth-1");
            // One millimetre is 72 / 25.4 ≈ 2.835 points, so 100 becomes 102.835. Only one decimal
            // is compared.
            Assert.Equal(102.835, s[0].Width, 1);
            host.Click("telteZo.AlignSize.DecreaseHeight-1");
            // 50 - 2.835 = 47.165.
            Assert.Equal(47.165, s[0].Height, 1);
        }

        [Fact]
        public void LockAspectRatioToggles()
        {
            var s = Shapes(new float[] { 0, 0, 100, 50 }, new float[] { 200, 0, 50, 80 });
            host.Click("telteZo.AlignSize.LockAspectRatio-1");
            // The toggle acts on every selected shape, not only the master.
            Assert.Equal(MsoTriState.msoTrue, s[0].LockAspectRatio);
            Assert.Equal(MsoTriState.msoTrue, s[1].LockAspectRatio);
            host.Click("telteZo.AlignSize.LockAspectRatio-1");
            Assert.Equal(MsoTriState.msoFalse, s[0].LockAspectRatio);
            // The button follows the selection.
            var button = (telteZo.Controls.TaskPaneButton)telteZo.TaskPaneManager.GetCurrentTaskPane().Modules["AlignSize"].FindControl("LockAspectRatio");
            // After the second click the lock is off, so the button shows released.
            Assert.False(button.Pressed);
            s[1].LockAspectRatio = MsoTriState.msoTrue;
            s[1].Select();
            Assert.True(button.Pressed);
        }
    }
}
