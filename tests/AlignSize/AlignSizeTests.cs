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
                shapes[i].Select(i == 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse);
            }
            return shapes;
        }

        [Fact]
        public void AlignWidthTakesTheMastersWidth()
        {
            var s = Shapes(new float[] { 0, 0, 100, 50 }, new float[] { 200, 0, 50, 80 });
            host.Click("telteZo.AlignSize.AlignWidth-1");
            Assert.Equal(50, s[0].Width, 2);
            Assert.Equal(50, s[0].Height, 2);
            Assert.Equal(50, s[1].Width, 2);
        }
    }
}
