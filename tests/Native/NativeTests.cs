using Microsoft.Office.Core;
using telteZo.Core;
using Tests.Start;
using Xunit;

namespace Tests.Native
{
    /// <summary>
    /// A built-in command of the host run by its idMso.
    /// </summary>
    [Collection("AddIn")]
    public class NativeTests
    {
        private readonly AddInHost host;

        public NativeTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        [Fact]
        public void GroupingRunsTheHostsCommand()
        {
            var pres = host.App.Presentations.Add();
            var slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[4]);
            host.App.ActiveWindow.View.GotoSlide(1);
            slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 10, 10);
            slide.Shapes.AddShape(MsoAutoShapeType.msoShapeOval, 20, 0, 10, 10);
            // The host's group command acts on the selection, so both shapes are selected.
            // Afterwards the slide holds one group instead of two shapes.
            slide.Shapes.Range(new object[] { 1, 2 }).Select();
            host.Click("telteZo.Native.ObjectsGroup-1");
            Assert.Equal(1, slide.Shapes.Count);
            Assert.Equal(MsoShapeType.msoGroup, slide.Shapes[1].Type);
        }
    }
}
