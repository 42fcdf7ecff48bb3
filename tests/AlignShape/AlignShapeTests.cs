using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using telteZo.Modules.AlignShape;
using Tests.Start;
using Xunit;

namespace Tests.AlignShape
{
    /// <summary>
    /// Angles, process chains, pentagon headers, block arrows and corner radii of the selection.
    /// </summary>
    [Collection("AddIn")]
    public class AlignShapeTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own presentation from
        /// the constructor.
        /// </summary>
        private readonly AddInHost host;
        private Slide slide;

        public AlignShapeTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
            var pres = host.App.Presentations.Add();
            slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]);
            host.App.ActiveWindow.View.GotoSlide(1);
        }

        /// <summary>
        /// An adjustment of 0 leaves the shape's default in place.
        /// </summary>
        private Shape Add(MsoAutoShapeType type, float left, float top, float width, float height, float adjustment = 0)
        {
            var shape = slide.Shapes.AddShape(type, left, top, width, height);
            if (adjustment != 0)
                shape.Adjustments[1] = adjustment;
            return shape;
        }

        /// <summary>
        /// The first Select replaces the selection and the rest add to it, so the last shape is the
        /// reference.
        /// </summary>
        private static void Select(params Shape[] shapes)
        {
            for (int i = 0; i < shapes.Length; i++)
                shapes[i].Select(i == 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse);
        }

        /// <summary>
        /// Fills in the next dialog; a failure closes it and is thrown again by the returned check.
        /// </summary>
        private static System.Action WhenFormOpens<T>(System.Action<T> fill) where T : Form
        {
            // A failed fill closes the dialog so the command can return. The failure is kept for
            // the returned check, which must be called after the click or it is lost.
            System.Exception error = null;
            AddInHost.WhenFormOpens<T>(form =>
            {
                try { fill(form); }
                catch (System.Exception ex) { error = ex; form.Close(); }
            });
            return () => { if (error != null) throw new System.Exception("In the dialog", error); };
        }

        private static T Find<T>(Control form, string name) where T : Control
        {
            return form.Controls.Find(name, true).OfType<T>().Single();
        }

        [Fact]
        public void AlignAnglesCopiesTheReferenceArrowsAngle()
        {
            var wide = Add(MsoAutoShapeType.msoShapePentagon, 0, 0, 200, 50);
            var tall = Add(MsoAutoShapeType.msoShapeChevron, 0, 100, 50, 100);
            var reference = Add(MsoAutoShapeType.msoShapePentagon, 0, 300, 100, 50, 0.5f);
            Select(wide, tall, reference);
            host.Click("telteZo.AlignShape.AlignAngles-1");
            // The wide arrow has the reference's height of 50 and takes 0.5 unchanged.
            Assert.Equal(0.5, wide.Adjustments[1], 3);
            // Upright arrows scale the adjustment by height over width.
            Assert.Equal(1.0, tall.Adjustments[1], 3);
            Assert.Equal(0.5, reference.Adjustments[1], 3);
        }

        [Fact]
        public void AlignProcessChainClosesTheGapsBetweenArrows()
        {
            var arrows = new[] { 0f, 150f, 300f }.Select(left => Add(MsoAutoShapeType.msoShapeChevron, left, 0, 100, 50, 0.25f)).ToArray();
            Select(arrows);
            // Closed, the dialog takes its preview back (the host's undo).
            var check = WhenFormOpens<AlignProcessChainForm>(form =>
            {
                Find<SpinEdit>(form, "SpaceEdit").Value = 0;
                Find<SimpleButton>(form, "CloseButton").PerformClick();
            });
            host.Click("telteZo.AlignShape.AlignProcessChain-1");
            check();
            Assert.Equal(new[] { 0f, 150f, 300f, 100f, 100f, 100f }, arrows.Select(a => a.Left).Concat(arrows.Select(a => a.Width)));
            // Starts at -1 so the assertion fails if the dialog handler never ran.
            decimal space = -1;
            check = WhenFormOpens<AlignProcessChainForm>(form =>
            {
                var unit = Find<ComboBoxEdit>(form, "SpaceUnit");
                // The unit is switched before reading so the value read is in points.
                unit.EditValue = "pt";
                space = Find<SpinEdit>(form, "SpaceEdit").Value;
                Find<SpinEdit>(form, "SpaceEdit").Value = 0;
                Find<SimpleButton>(form, "OkButton").PerformClick();
            });
            host.Click("telteZo.AlignShape.AlignProcessChain-1");
            check();
            // The gap read from the arrows: 150 - 100 plus the 12.5 pt point.
            Assert.Equal(62.5, (double)space, 1);
            // Each arrow now reaches into the next by its point (50 x tan(53°) / 2).
            Assert.Equal(162.47, arrows[0].Width, 1);
            Assert.Equal(162.47, arrows[1].Width, 1);
            // The last arrow keeps its place and size; only the arrows before it are stretched.
            Assert.Equal(100, arrows[2].Width, 1);
            Assert.Equal(300, arrows[2].Left, 1);
        }

        [Fact]
        public void AdjustPentagonHeaderFitsTheFreeformIntoThePentagon()
        {
            // The point starts at 200 - 0.5 x 50 = 175.
            var pentagon = Add(MsoAutoShapeType.msoShapePentagon, 0, 0, 200, 50, 0.5f);
            var builder = slide.Shapes.BuildFreeform(MsoEditingType.msoEditingAuto, 0, 0);
            builder.AddNodes(MsoSegmentType.msoSegmentLine, MsoEditingType.msoEditingAuto, 50, 0);
            builder.AddNodes(MsoSegmentType.msoSegmentLine, MsoEditingType.msoEditingAuto, 50, 10);
            builder.AddNodes(MsoSegmentType.msoSegmentLine, MsoEditingType.msoEditingAuto, 0, 10);
            builder.AddNodes(MsoSegmentType.msoSegmentLine, MsoEditingType.msoEditingAuto, 0, 0);
            var freeform = builder.ConvertToShape();
            Select(pentagon, freeform);
            host.Click("telteZo.AlignShape.AdjustPentagonHeader-1");
            // Points is a 1-based array: [1, 1] is x and [1, 2] is y. The fifth node closes the
            // path at the origin.
            var nodes = Enumerable.Range(1, 5).Select(i => freeform.Nodes[i].Points).Select(p => ((float)p[1, 1], (float)p[1, 2])).ToArray();
            // The pentagon's upper slope runs from (175, 0) to (200, 25), one across for one down,
            // so at y = 10 it is at x = 185.
            Assert.Equal(new[] { (0f, 0f), (175f, 0f), (185f, 10f), (0f, 10f), (0f, 0f) }, nodes);
        }

        [Fact]
        public void AdjustPentagonHeaderNeedsAFreeformWithFiveNodes()
        {
            var pentagon = Add(MsoAutoShapeType.msoShapePentagon, 0, 0, 200, 50, 0.5f);
            var rectangle = Add(MsoAutoShapeType.msoShapeRectangle, 0, 0, 50, 10);
            Select(pentagon, rectangle);
            string message = null;
            var check = WhenFormOpens<telteZo.Forms.Message>(form =>
            {
                message = Find<Control>(form, "TextLabel").Text;
                // Setting DialogResult on a modal form closes it.
                form.DialogResult = DialogResult.OK;
            });
            host.Click("telteZo.AlignShape.AdjustPentagonHeader-1");
            check();
            Assert.Equal("AdjustPentagonHeader_InvalidSelectionWarning", message);
            // The rectangle is not a five-node freeform, so its size is left as it was.
            Assert.Equal(50, rectangle.Width);
            Assert.Equal(10, rectangle.Height);
        }

        [Fact]
        public void AlignBlockArrowSetsTheTipAngleAndShaft()
        {
            var arrow = Add(MsoAutoShapeType.msoShapeRightArrow, 0, 0, 200, 100);
            var other = Add(MsoAutoShapeType.msoShapeRectangle, 0, 200, 200, 100);
            // The arrow is selected last and the rectangle first.
            Select(other, arrow);
            var check = WhenFormOpens<AlignBlockArrowForm>(form =>
            {
                Find<RadioGroup>(form, "AngleGroup").SelectedIndex = 0;
                Find<SpinEdit>(form, "ShaftEdit").Value = 40;
                Find<SimpleButton>(form, "OkButton").PerformClick();
            });
            host.Click("telteZo.AlignShape.AlignBlockArrow-1");
            check();
            // A shaft of 40 gives 0.4 on the first adjustment.
            Assert.Equal(0.4, arrow.Adjustments[1], 3);
            // An acute (60°) tip: 0.5 / tan(30°).
            Assert.Equal(0.866, arrow.Adjustments[2], 3);
            // The rectangle has no adjustments, and none are added.
            Assert.Equal(0, other.Adjustments.Count);
        }

        [Fact]
        public void AlignBlockArrowTakesAUserDefinedAngle()
        {
            var arrow = Add(MsoAutoShapeType.msoShapeLeftArrow, 0, 0, 200, 100);
            Select(arrow);
            var check = WhenFormOpens<AlignBlockArrowForm>(form =>
            {
                var angle = Find<SpinEdit>(form, "AngleEdit");
                // The angle editor is enabled only for the fourth choice.
                Assert.False(angle.Enabled);
                Find<RadioGroup>(form, "AngleGroup").SelectedIndex = 3;
                Assert.True(angle.Enabled);
                angle.Value = 90;
                Find<SimpleButton>(form, "OkButton").PerformClick();
            });
            host.Click("telteZo.AlignShape.AlignBlockArrow-1");
            check();
            // A 90° tip gives 0.5 / tan(45°) = 0.5.
            Assert.Equal(0.5, arrow.Adjustments[2], 3);
            Assert.Equal(0.5, arrow.Adjustments[1], 3);
        }

        [Fact]
        public void AlignRectangleRadiusSetsTheRadiusAsAFactorOfTheShorterSide()
        {
            var rectangle = Add(MsoAutoShapeType.msoShapeRoundedRectangle, 0, 0, 72, 144);
            Select(rectangle);
            var check = WhenFormOpens<AlignRectangleRadiusForm>(form =>
            {
                Find<ComboBoxEdit>(form, "Unit1").EditValue = "pt";
                // RadiusEdit1 is reached as a member of the form, not through Find.
                form.RadiusEdit1.Value = 18;
                Find<SimpleButton>(form, "OkButton").PerformClick();
            });
            host.Click("telteZo.AlignShape.AlignRectangleRadius-1");
            check();
            // 18 pt over the shorter side, 72: 18 / 72 = 0.25.
            Assert.Equal(0.25, rectangle.Adjustments[1], 3);
        }

        [Fact]
        public void AlignToProcessArrowMatchesTheArrowsBody()
        {
            var pentagon = Add(MsoAutoShapeType.msoShapePentagon, 0, 0, 200, 50, 0.5f);
            var rectangle = Add(MsoAutoShapeType.msoShapeRectangle, 30, 100, 50, 50);
            Select(pentagon, rectangle);
            host.Click("telteZo.AlignShape.AlignToProcessArrow-1");
            // The body ends where the point begins: 200 - 0.5 x 50 = 175 from the pentagon's left
            // of 0.
            Assert.Equal(175, rectangle.Width, 2);
            Assert.Equal(0, rectangle.Left, 2);
        }
    }
}
