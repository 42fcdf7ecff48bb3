using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using Tests.Start;
using Xunit;

namespace Tests.FormatWizard
{
    /// <summary>
    /// Saving the selection's position and size, then applying a position or the distances.
    /// </summary>
    [Collection("AddIn")]
    public class PositionAndSizeTests
    {
        private readonly AddInHost host;

        public PositionAndSizeTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        private Slide NewSlide()
        {
            var pres = host.App.Presentations.Add();
            var slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[4]);
            // Moves the window to the new slide so the commands act on its shapes.
            host.App.ActiveWindow.View.GotoSlide(1);
            return slide;
        }

        private static Shape Box(Slide slide, float left, float top, float width, float height)
        {
            return slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, left, top, width, height);
        }

        [Fact]
        public void PositionMiddleCenterCentresOnTheFirstSavedShape()
        {
            var slide = NewSlide();
            // Saved boxes span 0–100, 120–220 and 260–340: gaps of 20 and 40.
            Box(slide, 0, 0, 100, 50);
            Box(slide, 120, 0, 100, 50);
            Box(slide, 260, 0, 80, 50);
            slide.Shapes.Range(new object[] { 1, 2, 3 }).Select();
            host.Click("telteZo.FormatWizard.SavePositionAndSize-1");

            var d = Box(slide, 0, 100, 50, 20);
            d.Select();
            host.Click("telteZo.FormatWizard.ApplyPositionMiddleCenter-1");
            // First saved box is centred at 50,25; a 50 x 20 box centred there has left 25, top
            // 15.
            Assert.Equal(25f, d.Left, 2);
            Assert.Equal(15f, d.Top, 2);
        }

        [Fact]
        public void HorizontalDistanceFollowsTheSavedGaps()
        {
            var slide = NewSlide();
            Box(slide, 0, 0, 100, 50);
            Box(slide, 120, 0, 100, 50);
            Box(slide, 260, 0, 80, 50);
            slide.Shapes.Range(new object[] { 1, 2, 3 }).Select();
            host.Click("telteZo.FormatWizard.SavePositionAndSize-1");

            var x = Box(slide, 0, 100, 10, 10);
            var y = Box(slide, 50, 100, 20, 10);
            var z = Box(slide, 90, 100, 30, 10);
            // Indexes follow creation order, so 4 to 6 are the three new boxes.
            slide.Shapes.Range(new object[] { 4, 5, 6 }).Select();
            host.Click("telteZo.FormatWizard.ApplyDistanceHorizontal-1");
            // Saved gaps applied: x stays at 0 and ends at 10, y at 10 + 20 = 30 ends at 50, z at
            // 50 + 40 = 90.
            Assert.Equal(0f, x.Left, 2);
            Assert.Equal(30f, y.Left, 2);
            Assert.Equal(90f, z.Left, 2);
        }
    }
}
