using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using Tests.Start;
using Xunit;

namespace Tests.Zoom
{
    /// <summary>
    /// Zoom on the stand-in PowerPoint: two selected shapes joined by zoom lines or a zoom form,
    /// the links kept in tags, their removal and their redraw.
    /// </summary>
    [Collection("AddIn")]
    public class ZoomTests
    {
        private readonly AddInHost host;

        public ZoomTests(AddInHost host)
        {
            this.host = host;
            // xUnit builds a new instance for every test, so this resets the licence and turns
            // smart zoom back on even after a test that switched it off.
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
            Settings.Write("disableSmartZoom", false);
        }

        // Without a style, formatting the zoom asks for one: each time, no style is chosen.
        private static void CancelStyleSelection() => AddInHost.WhenFormOpens<telteZo.Styles.SelectStyleForm>(form => { form.DialogResult = DialogResult.Cancel; CancelStyleSelection(); });

        private Slide NewSlide()
        {
            // This is armed before the presentation exists, so any style prompt raised during the
            // test's clicks is answered instead of left open.
            CancelStyleSelection();
            var pres = host.App.Presentations.Add();
            return pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]);
        }

        /// <summary>
        /// These are two 100×100 squares on the same row. The first spans x 100–200 and the second
        /// x 300–400, both y 100–200, leaving a gap of 100 between them. The second Select passes
        /// msoFalse, which adds to the selection instead of replacing it.
        /// </summary>
        private static Shape[] SelectTwo(Slide slide, MsoAutoShapeType type1 = MsoAutoShapeType.msoShapeRectangle, MsoAutoShapeType type2 = MsoAutoShapeType.msoShapeRectangle)
        {
            var r1 = slide.Shapes.AddShape(type1, 100, 100, 100, 100);
            var r2 = slide.Shapes.AddShape(type2, 300, 100, 100, 100);
            r1.Select();
            r2.Select(MsoTriState.msoFalse);
            return new[] { r1, r2 };
        }

        /// <summary>
        /// Zoom lines are found by shape type, so the test slide must hold no other lines.
        /// </summary>
        private static Shape[] Lines(Slide slide) => slide.Shapes.Cast<Shape>().Where(s => s.Type == MsoShapeType.msoLine).ToArray();

        /// <summary>
        /// Placeholders come from the slide layout and are left out. Two squares plus one zoom form
        /// count as 3.
        /// </summary>
        private static int Drawn(Slide slide) => slide.Shapes.Cast<Shape>().Count(s => s.Type != MsoShapeType.msoPlaceholder);

        /// <summary>
        /// This gives the bounding box as left, top, right, bottom. A line from (200,100) to
        /// (300,150) gives {200,100,300,150}.
        /// </summary>
        private static float[] Ends(Shape line) => new[] { line.Left, line.Top, line.Left + line.Width, line.Top + line.Height };

        [Fact]
        public void ZoomLinesJoinTheFacingCornersAndAreKeptInTags()
        {
            var slide = NewSlide();
            var r = SelectTwo(slide);
            host.Click("telteZo.Zoom.InsertZoomLines-1");
            // Sorting by Top puts the line from the upper corners first.
            var lines = Lines(slide).OrderBy(l => l.Top).ToArray();
            Assert.Equal(2, lines.Length);
            // This joins the first square's right edge (x 200) to the second's left edge (x 300)
            // at the top, y 100. The next line does the same at the bottom, y 200.
            Assert.Equal(new[] { 200f, 100f, 300f, 100f }, Ends(lines[0]));
            Assert.Equal(new[] { 200f, 200f, 300f, 200f }, Ends(lines[1]));
            Assert.Equal(r[0].Id.ToString(), r[0].Tags["rendavo_zoom_shape_id"]);
            // The tag is the partner's id followed by the ids of the zoom shapes, comma separated.
            // Both squares carry it, each naming the other first.
            var link = r[0].Tags["rendavo_zoom_shape"].Split(',');
            Assert.Equal(r[1].Id.ToString(), link[0]);
            // Line ids are stored in no fixed order, so both sides are sorted before comparing.
            Assert.Equal(lines.Select(l => l.Id.ToString()).OrderBy(x => x), link.Skip(1).OrderBy(x => x));
            Assert.StartsWith(r[0].Id + ",", r[1].Tags["rendavo_zoom_shape"]);
        }

        [Fact]
        public void ZoomFillIsOneFormBetweenTheShapes()
        {
            var slide = NewSlide();
            var r = SelectTwo(slide);
            host.Click("telteZo.Zoom.InsertZoomFill-1");

            Assert.Equal(3, Drawn(slide));
            var link = r[0].Tags["rendavo_zoom_shape"].Split(',');
            Assert.Equal(2, link.Length);
            var form = slide.Shapes.Cast<Shape>().Single(s => s.Id.ToString() == link[1]);
            // The form fills the gap exactly: left 200, top 100, width 300 − 200 = 100, height
            // 100.
            Assert.Equal(new[] { 200f, 100f, 100f, 100f }, new[] { form.Left, form.Top, form.Width, form.Height });
        }

        [Fact]
        public void CleanZoomRemovesTheLinesAndTheTags()
        {
            var slide = NewSlide();
            var r = SelectTwo(slide);
            host.Click("telteZo.Zoom.InsertZoomLines-1");
            r[0].Select();
            r[1].Select(MsoTriState.msoFalse);
            host.Click("telteZo.Zoom.CleanZoom-1");

            Assert.Empty(Lines(slide));
            // Cleaning empties the tags rather than deleting them.
            Assert.Equal("", r[0].Tags["rendavo_zoom_shape"]);
            Assert.Equal("", r[1].Tags["rendavo_zoom_shape"]);
        }

        [Fact]
        public void MovedShapeGetsItsZoomRedrawn()
        {
            var slide = NewSlide();
            var r = SelectTwo(slide);
            host.Click("telteZo.Zoom.InsertZoomLines-1");
            r[1].Select();
            // Moving the second square down by 50 shifts both right ends: the top line ends at y
            // 150, the bottom one at 200 + 50 = 250.
            r[1].Top = 150;
            // With smart zoom on, the ribbon update alone redraws the lines.
            host.App.CommandBars.RaiseOnUpdate();

            var lines = Lines(slide).OrderBy(l => l.Top).ToArray();
            Assert.Equal(new[] { 200f, 100f, 300f, 150f }, Ends(lines[0]));
            Assert.Equal(new[] { 200f, 200f, 300f, 250f }, Ends(lines[1]));
        }

        [Fact]
        public void UpdateZoomRedrawsWhenSmartZoomIsOff()
        {
            // With smart zoom off, moving a shape does not redraw, so the explicit UpdateZoom
            // click is what moves the line end to y 150.
            Settings.Write("disableSmartZoom", true);
            var slide = NewSlide();
            var r = SelectTwo(slide);
            host.Click("telteZo.Zoom.InsertZoomLines-1");
            r[1].Top = 150;
            host.Click("telteZo.Zoom.UpdateZoom-1");

            var lines = Lines(slide).OrderBy(l => l.Top).ToArray();
            Assert.Equal(new[] { 200f, 100f, 300f, 150f }, Ends(lines[0]));
        }

        [Fact]
        public void OnlyRectanglesAndOvalsCanBeZoomed()
        {
            var slide = NewSlide();
            // An oval passes but a triangle does not, so the whole selection is refused.
            SelectTwo(slide, MsoAutoShapeType.msoShapeOval, MsoAutoShapeType.msoShapeIsoscelesTriangle);
            string text = null;
            // Dismissing the message with OK lets the click return, and the label's text is kept
            // for the assertion.
            AddInHost.WhenFormOpens<telteZo.Forms.Message>(form =>
            {
                text = form.Controls.Find("TextLabel", true)[0].Text;
                form.DialogResult = DialogResult.OK;
            });
            host.Click("telteZo.Zoom.InsertZoomLines-1");

            Assert.Equal("HasShapeSelection_InvalidSelection", text);
            // Only the two selected shapes remain, so nothing was drawn.
            Assert.Equal(2, Drawn(slide));
        }
    }
}
