using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using Tests.Start;
using Xunit;

namespace Tests.Navigator
{
    /// <summary>
    /// The Navigator's jobs: zoom steps, notes view, slide history, hidden shapes and the first
    /// slide number.
    /// </summary>
    [Collection("AddIn")]
    public class NavigatorTests
    {
        private readonly AddInHost host;

        public NavigatorTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        private Presentation NewPresentation(int slides)
        {
            var pres = host.App.Presentations.Add();
            for (int i = 1; i <= slides; i++)
            {
                pres.Slides.AddSlide(i, pres.SlideMaster.CustomLayouts[4]);
            }
            return pres;
        }

        private int ZoomFrom(int zoom, string id)
        {
            var view = host.App.ActiveWindow.View;
            view.Zoom = zoom;
            host.Click("telteZo.Navigator." + id + "-1");
            return view.Zoom;
        }

        [Fact]
        public void ZoomSnapsToTheStepAndStaysWithinItsLimits()
        {
            NewPresentation(1);
            Assert.Equal(75, ZoomFrom(60, "ZoomIn"));
            Assert.Equal(50, ZoomFrom(60, "ZoomOut"));
            Assert.Equal(200, ZoomFrom(100, "ZoomIn"));
            Assert.Equal(75, ZoomFrom(100, "ZoomOut"));
            Assert.Equal(400, ZoomFrom(400, "ZoomIn"));
            Assert.Equal(10, ZoomFrom(20, "ZoomOut"));
        }

        [Fact]
        public void NotesViewTogglesWithNormalView()
        {
            NewPresentation(1);
            host.Click("telteZo.Navigator.ToggleNotesView-1");
            Assert.Equal(PpViewType.ppViewNotesPage, host.App.ActiveWindow.ViewType);
            host.Click("telteZo.Navigator.ToggleNotesView-1");
            Assert.Equal(PpViewType.ppViewNormal, host.App.ActiveWindow.ViewType);
        }

        [Fact]
        public void BackAndForwardFollowTheVisitedSlides()
        {
            var pres = NewPresentation(5);
            var view = host.App.ActiveWindow.View;
            view.GotoSlide(1);
            view.GotoSlide(3);
            view.GotoSlide(5);
            host.Click("telteZo.Navigator.GoBackward-1");
            Assert.Equal(3, ((Slide)view.Slide).SlideIndex);
            host.Click("telteZo.Navigator.GoBackward-1");
            Assert.Equal(1, ((Slide)view.Slide).SlideIndex);
            host.Click("telteZo.Navigator.GoForward-1");
            Assert.Equal(3, ((Slide)view.Slide).SlideIndex);
            host.Click("telteZo.Navigator.GoForward-1");
            Assert.Equal(5, ((Slide)view.Slide).SlideIndex);
        }

        [Fact]
        public void HiddenShapesAreMarkedAndShownAgain()
        {
            var pres = NewPresentation(2);
            var slide = pres.Slides[2];
            var a = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 10, 10);
            var b = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 20, 0, 10, 10);
            var c = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 40, 0, 10, 10);
            host.App.ActiveWindow.View.GotoSlide(2);
            slide.Shapes.Range(new object[] { 1, 2 }).Select();
            host.Click("telteZo.Navigator.HideShapes-1");
            Assert.Equal(MsoTriState.msoFalse, a.Visible);
            Assert.Equal(MsoTriState.msoFalse, b.Visible);
            Assert.Equal(MsoTriState.msoTrue, c.Visible);
            Assert.Equal("1", slide.Tags["rendavo_hiddenShapes"]);
            Assert.Equal("2", telteZo.Modules.Navigator.Navigator.GetSlideNumbersWithHiddenShapes(pres));

            host.Click("telteZo.Navigator.UnhideShapes-1");
            Assert.Equal(MsoTriState.msoTrue, a.Visible);
            Assert.Equal(MsoTriState.msoTrue, b.Visible);
            Assert.Equal("", slide.Tags["rendavo_hiddenShapes"]);
            Assert.Equal("", a.Tags["rendavo_hiddenShape"]);
        }

        [Fact]
        public void FirstSlideNumberIsSetInTheDialog()
        {
            var pres = NewPresentation(2);
            AddInHost.WhenFormOpens<telteZo.Modules.Navigator.SetFirstSlideNumberForm>(form =>
            {
                var edit = form.Controls.OfType<DevExpress.XtraEditors.SpinEdit>().Single();
                Assert.Equal(1m, edit.Value);
                edit.Value = 0;
                form.AcceptButton.PerformClick();
            });
            host.Click("telteZo.Navigator.SetFirstSlideNumber-1");
            Assert.Equal(0, pres.PageSetup.FirstSlideNumber);
            Assert.Equal(1, pres.Slides[2].SlideNumber);
        }
    }
}
