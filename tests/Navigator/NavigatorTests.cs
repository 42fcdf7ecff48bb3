using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using Tests.Start;
using Xunit;

namespace Tests.Navigator
{
    /// <summary>
    /// The Navigator's jobs: zoom steps, full screen, notes view, master shapes, slide numbers,
    /// slide history, going to a slide or the next invalid layout, hidden shapes and the first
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

        /// <summary>
        /// The zoom is set before the command runs, so each case starts from a known value.
        /// </summary>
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
            // Zooming in from 60 gives 75 and out gives 50. From 100 the values are 200 and 75.
            // 400 is the upper limit, and zooming out from 20 gives the lower limit, 10.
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
            // Going back retraces the visited slides 5, 3, 1, and going forward walks them again.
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
            // Shapes 1 and 2 are selected and hidden; shape 3 stays visible.
            slide.Shapes.Range(new object[] { 1, 2 }).Select();
            host.Click("telteZo.Navigator.HideShapes-1");
            Assert.Equal(MsoTriState.msoFalse, a.Visible);
            Assert.Equal(MsoTriState.msoFalse, b.Visible);
            Assert.Equal(MsoTriState.msoTrue, c.Visible);
            Assert.Equal("1", slide.Tags["rendavo_hiddenShapes"]);
            // The slide tag marks slide 2, which is the only slide listed as holding hidden
            // shapes.
            Assert.Equal("2", telteZo.Modules.Navigator.Navigator.GetSlideNumbersWithHiddenShapes(pres));

            host.Click("telteZo.Navigator.UnhideShapes-1");
            Assert.Equal(MsoTriState.msoTrue, a.Visible);
            Assert.Equal(MsoTriState.msoTrue, b.Visible);
            // The host returns an empty text for a tag that is missing, so cleared tags read as
            // "".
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
                // The dialog starts at 1. With 0, slide 2 is numbered 1.
                edit.Value = 0;
                form.AcceptButton.PerformClick();
            });
            host.Click("telteZo.Navigator.SetFirstSlideNumber-1");
            Assert.Equal(0, pres.PageSetup.FirstSlideNumber);
            Assert.Equal(1, pres.Slides[2].SlideNumber);
        }

        [Fact]
        public void FullScreenShowsThePaneOnlyUnderALowRibbon()
        {
            NewPresentation(1);
            var pane = telteZo.TaskPaneManager.GetCurrentTaskPane().CustomTaskPane;
            var bars = host.App.CommandBars;
            bars["Status Bar"].Height = 20;
            // With a ribbon of 150 the pane stays hidden in full screen; with 60 it is shown.
            bars["Ribbon"].Height = 150;
            host.Click("telteZo.Navigator.ToggleFullScreen-1");
            Assert.False(pane.Visible);
            bars["Ribbon"].Height = 60;
            host.Click("telteZo.Navigator.ToggleFullScreen-1");
            Assert.True(pane.Visible);
            bars["Ribbon"].Height = bars["Status Bar"].Height = 100;
        }

        [Fact]
        public void MasterShapesAreHiddenExceptLinesAndPageNumbers()
        {
            var pres = NewPresentation(1);
            var shapes = pres.SlideMaster.Shapes;
            var logo = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 10, 10);
            var line = shapes.AddLine(0, 20, 100, 20);
            var number = shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, 30, 20, 10);
            // This text is the slide number field, which stays visible along with lines.
            number.TextFrame.TextRange.Text = "‹#›";
            host.Click("telteZo.Navigator.ToggleMasterShapes-1");
            Assert.Equal(new[] { MsoTriState.msoFalse, MsoTriState.msoTrue, MsoTriState.msoTrue }, new[] { logo.Visible, line.Visible, number.Visible });
            Assert.Equal("1", logo.Tags["rendavo_hidden_master_shape"]);
            host.Click("telteZo.Navigator.ToggleMasterShapes-1");
            Assert.Equal(MsoTriState.msoTrue, logo.Visible);
            // Showing the shapes again clears the presentation's record of hidden master shapes.
            Assert.Equal("", pres.Tags["rendavo_hidden_master_shapes"]);
        }

        [Fact]
        public void SlideNumbersToggleOnTheMasterAndItsLayouts()
        {
            var pres = NewPresentation(1);
            var onMaster = pres.SlideMaster.Shapes.AddPlaceholder(PpPlaceholderType.ppPlaceholderSlideNumber);
            var onLayout = pres.SlideMaster.CustomLayouts[2].Shapes.AddPlaceholder(PpPlaceholderType.ppPlaceholderSlideNumber);
            // Counted before the toggle.
            int shapesOnLayout1 = pres.SlideMaster.CustomLayouts[1].Shapes.Count;
            host.Click("telteZo.Navigator.ToggleSlideNumbers-1");
            Assert.Equal(new[] { MsoTriState.msoFalse, MsoTriState.msoFalse }, new[] { onMaster.Visible, onLayout.Visible });
            host.Click("telteZo.Navigator.ToggleSlideNumbers-1");
            Assert.Equal(new[] { MsoTriState.msoTrue, MsoTriState.msoTrue }, new[] { onMaster.Visible, onLayout.Visible });
            // The probe placeholder on a layout without one is gone again.
            Assert.Equal(shapesOnLayout1, pres.SlideMaster.CustomLayouts[1].Shapes.Count);
        }

        [Fact]
        public void GoToSlideTakesTheNumberTypedInThePane()
        {
            var pres = NewPresentation(10);
            // With a first slide number of 0, typing 3 goes to index 4. Out-of-range numbers clamp
            // to the last or first slide, and "abc" leaves the view on slide 10.
            pres.PageSetup.FirstSlideNumber = 0;
            var edit = (telteZo.Controls.TaskPaneTextEdit)telteZo.TaskPaneManager.GetCurrentTaskPane().Modules["Navigator"].FindControl("GoToSlide");
            int GoTo(string text)
            {
                edit.Text = text;
                // OnKeyDown is protected, so it is invoked by reflection to send Return as the
                // pane's edit box would receive it.
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(edit, new object[] { new KeyEventArgs(Keys.Return) });
                return ((Slide)host.App.ActiveWindow.View.Slide).SlideIndex;
            }
            Assert.Equal(4, GoTo("3"));
            Assert.Equal(10, GoTo("99"));
            Assert.Equal(10, GoTo("abc"));
            Assert.Equal(1, GoTo("-5"));
        }

        [Fact]
        public void NextInvalidLayoutCyclesThroughTheMarkedShapes()
        {
            var pres = NewPresentation(3);
            pres.Slides[1].Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 10, 10).Name = "rendavoInvalidLayout";
            // Only the exact name counts, so slide 2 is skipped. The search wraps from the last
            // marked slide to the first and selects the marked shape.
            pres.Slides[2].Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 10, 10).Name = "rendavoInvalidLayout2";
            pres.Slides[3].Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 10, 10).Name = "rendavoInvalidLayout";
            var found = Enumerable.Range(0, 4).Select(_ =>
            {
                host.Click("telteZo.Navigator.GoToNextInvalidLayout-1");
                return ((Slide)host.App.ActiveWindow.View.Slide).SlideIndex;
            }).ToList();
            Assert.Equal(new[] { 1, 3, 1, 3 }, found);
            Assert.Equal("rendavoInvalidLayout", host.App.ActiveWindow.Selection.ShapeRange[1].Name);
        }
    }
}
