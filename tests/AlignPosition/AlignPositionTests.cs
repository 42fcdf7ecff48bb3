using System.Linq;
using DevExpress.XtraEditors;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using telteZo.Modules.AlignPosition;
using Tests.Start;
using Win32;
using Xunit;

namespace Tests.AlignPosition
{
    /// <summary>
    /// Placing shapes against the last selected one (the master), the slide or each other,
    /// on a 960x540 slide with no style.
    /// </summary>
    [Collection("AddIn")]
    public class AlignPositionTests
    {
        /// <summary>
        /// xUnit shares this fixture across the "AddIn" collection and runs those tests one at a
        /// time, so only one test drives the PowerPoint instance at any moment.
        /// </summary>
        private readonly AddInHost host;

        public AlignPositionTests(AddInHost host)
        {
            this.host = host;
        }

        private Slide slide;

        /// <summary>
        /// Each call opens a new presentation, so tests don't see each other's shapes. Bounds are
        /// left, top, width, height. The first Select replaces the selection and the rest add to
        /// it, so selection order is argument order and the last shape is the master.
        /// </summary>
        private Shape[] Shapes(params float[][] bounds)
        {
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
            var pres = host.App.Presentations.Add();
            slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]);
            host.App.ActiveWindow.View.GotoSlide(1);
            var shapes = new Shape[bounds.Length];
            for (int i = 0; i < bounds.Length; i++)
            {
                shapes[i] = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, bounds[i][0], bounds[i][1], bounds[i][2], bounds[i][3]);
                shapes[i].Select(i == 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse);
            }
            return shapes;
        }

        /// <summary>
        /// C (400, 200, 80 x 40) is selected last, so it is the master; its right edge is at 480.
        /// </summary>
        private Shape[] ABC() => Shapes(new float[] { 0, 0, 100, 50 }, new float[] { 200, 100, 50, 50 }, new float[] { 400, 200, 80, 40 });

        [Fact]
        public void AlignLeftMovesTheOthersOntoTheMastersLeft()
        {
            var s = ABC();
            host.Click("telteZo.AlignPosition.AlignLeft-1");
            // Only the horizontal position changes.
            Assert.Equal(new[] { 400f, 400f, 400f }, s.Select(x => x.Left));
            Assert.Equal(new[] { 0f, 100f, 200f }, s.Select(x => x.Top));
        }

        [Fact]
        public void AlignCenterCentresOnTheMaster()
        {
            var s = ABC();
            host.Click("telteZo.AlignPosition.AlignCenter-1");
            // The master's centre is 400 + 80 / 2 = 440, so A goes to 440 - 50 = 390 and B to 440
            // - 25 = 415.
            Assert.Equal(new[] { 390f, 415f, 400f }, s.Select(x => x.Left));
        }

        [Fact]
        public void DistributeLeavesEqualGapsBetweenTheOuterShapesOrWithCtrlAcrossTheSlide()
        {
            var s = ABC();
            // The host's distribution: the outer two stay, (480 - 230) / 2 = 125 between.
            host.Click("telteZo.AlignPosition.DistributeHorizontally-1");
            Assert.Equal(new[] { 0f, 225f, 400f }, s.Select(x => x.Left));
            // The key is released in finally so Ctrl is not left down for later tests when the
            // click throws.
            Win32Stub.KeyEvent((int)System.Windows.Forms.Keys.LControlKey, true);
            try
            {
                host.Click("telteZo.AlignPosition.DistributeHorizontally-1");
            }
            finally
            {
                Win32Stub.KeyEvent((int)System.Windows.Forms.Keys.LControlKey, false);
            }
            // (960 - 230) / 4 = 182.5 on each side and between.
            Assert.Equal(new[] { 182.5f, 465f, 697.5f }, s.Select(x => x.Left));
        }

        [Fact]
        public void SwapExchangesPlacesAndLayers()
        {
            var s = Shapes(new float[] { 0, 0, 100, 50 }, new float[] { 200, 100, 50, 50 });
            // Taken before the click so the reversal can be checked against the starting layers.
            var z = s.Select(x => x.ZOrderPosition).ToArray();
            host.Click("telteZo.AlignPosition.Swap-1");
            // The sizes differ, so this shows the top-left corners are exchanged, not the centres.
            Assert.Equal(new[] { 200f, 100f, 0f, 0f }, new[] { s[0].Left, s[0].Top, s[1].Left, s[1].Top });
            Assert.Equal(z.Reverse(), s.Select(x => x.ZOrderPosition));
        }

        [Fact]
        public void SwapOfARowPutsTheShapesInTheOrderOfSelection()
        {
            // Selected C, A, B of the row A B C.
            var s = Shapes(new float[] { 200, 0, 50, 50 }, new float[] { 0, 0, 50, 50 }, new float[] { 100, 0, 50, 50 });
            host.Click("telteZo.AlignPosition.Swap-1");
            // The row's slots 0, 100 and 200 are handed out in selection order: C, then A, then B.
            Assert.Equal(new[] { 0f, 100f, 200f }, s.Select(x => x.Left));
        }

        [Fact]
        public void StackHorizontallyLinesThemUpBeforeTheMaster()
        {
            var s = Shapes(new float[] { 0, 0, 100, 50 }, new float[] { 300, 0, 100, 50 }, new float[] { 600, 0, 100, 50 });
            host.Click("telteZo.AlignPosition.StackHorizontally-1");
            // The master stays at 600, and the 100-wide shapes are packed edge to edge to its left
            // at 500 and 400 with no gap.
            Assert.Equal(new[] { 400f, 500f, 600f }, s.Select(x => x.Left));
        }

        [Fact]
        public void DuplicateRightPutsASelectedCopyBeside()
        {
            var s = Shapes(new float[] { 100, 100, 200, 100 });
            host.Click("telteZo.AlignPosition.DuplicateRight-1");
            // Filtering by type leaves out the layout's placeholders, so only the original and its
            // copy are counted.
            Assert.Equal(2, slide.Shapes.Cast<Shape>().Count(x => x.Type == MsoShapeType.msoAutoShape));
            var copy = host.App.ActiveWindow.Selection.ShapeRange[1];
            Assert.NotSame(s[0], copy);
            // The original's right edge is 100 + 200 = 300, and the copy starts 11.34 beyond it,
            // compared to two decimals.
            Assert.Equal(311.34f, copy.Left, 2);
            Assert.Equal(100f, copy.Top);
        }

        [Fact]
        public void IncreaseDistanceSpreadsFromTheCentre()
        {
            var s = ABC();
            host.Click("telteZo.AlignPosition.IncreaseDistanceHorizontal-1");
            // Rounded to three places because the moves are fractional: A and C each move 2.835
            // outward and B stays.
            Assert.Equal(new[] { -2.835f, 200f, 402.835f }, s.Select(x => (float)System.Math.Round(x.Left, 3)));
        }

        [Fact]
        public void CenterOnACornerPutsTheShapesCentreOnIt()
        {
            var s = Shapes(new float[] { 0, 0, 20, 20 }, new float[] { 100, 100, 50, 50 });
            host.Click("telteZo.AlignPosition.CenterOnTopLeftCorner-1");
            // The 20 x 20 shape's centre lands on the master's corner (100, 100): 100 - 10 = 90.
            Assert.Equal(new[] { 90f, 90f }, new[] { s[0].Left, s[0].Top });
        }

        [Fact]
        public void GoldenCanonPlacesAtTheGoldenSection()
        {
            var s = Shapes(new float[] { 0, 300, 50, 30 }, new float[] { 0, 0, 50, 90 });
            // The 50 x 90 shape is selected last and serves as the master.
            host.Click("telteZo.AlignPosition.AlignInGoldenCanon-1");
            Assert.Equal(20f, s[0].Top, 2);
        }

        [Fact]
        public void FlipSlideMirrorsTheShapes()
        {
            var s = Shapes(new float[] { 100, 100, 200, 50 });
            host.Click("telteZo.AlignPosition.FlipSlide-1");
            // Mirrored across the 960-wide slide: 960 - (100 + 200) = 660.
            Assert.Equal(660f, s[0].Left);
        }

        [Fact]
        public void MultiplyAndDistributeAddsSpacedCopies()
        {
            var s = Shapes(new float[] { 50, 50, 100, 40 });
            // Registered before the click that opens the dialog.
            AddInHost.WhenFormOpens<MultiplyAndDistributeForm>(form =>
            {
                ((SpinEdit)form.Controls.Find("CountEdit", true).Single()).Value = 3;
                ((ComboBoxEdit)form.Controls.Find("SpacingUnit", true).Single()).EditValue = "pt";
                ((SpinEdit)form.Controls.Find("SpacingEdit", true).Single()).Value = 10;
                ((CheckEdit)form.Controls.Find("HorizontalRadio", true).Single()).Checked = true;
                ((CheckEdit)form.Controls.Find("KeepShapeSizeRadio", true).Single()).Checked = true;
                ((SimpleButton)form.Controls.Find("OkButton", true).Single()).PerformClick();
            });
            host.Click("telteZo.AlignPosition.MultiplyAndDistribute-1");
            // Sorted so the check does not depend on the order in which copies are added to the
            // slide.
            var lefts = slide.Shapes.Cast<Shape>().Where(x => x.Type == MsoShapeType.msoAutoShape).Select(x => x.Left).OrderBy(x => x);
            // Three shapes in all, the original included, each 100 + 10 = 110 after the one
            // before.
            Assert.Equal(new[] { 50f, 160f, 270f }, lefts);
        }

        private static T Find<T>(System.Windows.Forms.Control form, string name) where T : System.Windows.Forms.Control
        {
            // Single throws when no control, or more than one, matches the name and type; the
            // search covers nested containers.
            return form.Controls.Find(name, true).OfType<T>().Single();
        }

        [Fact]
        public void DockLeftPutsTheOthersAgainstTheMastersRightEdge()
        {
            var s = ABC();
            host.Click("telteZo.AlignPosition.DockLeft-1");
            // Master C keeps its left of 400; the others start at its right edge, 400 + 80 = 480.
            Assert.Equal(new[] { 480f, 480f, 400f }, s.Select(x => x.Left));
            Assert.Equal(new[] { 0f, 100f, 200f }, s.Select(x => x.Top));
        }

        [Fact]
        public void SwitchObjectsSwapsTheCentresOnTheChosenAxis()
        {
            var s = Shapes(new float[] { 0, 0, 100, 50 }, new float[] { 200, 100, 50, 50 });
            AddInHost.WhenFormOpens<SwitchObjects>(form =>
            {
                Find<CheckEdit>(form, "RadioCenter").Checked = true;
                Find<CheckEdit>(form, "CheckY").Checked = false;
                Find<SimpleButton>(form, "OkButton").PerformClick();
            });
            host.Click("telteZo.AlignPosition.SwitchObjects-1");
            // Only X is swapped. The centres 50 and 225 trade places: 225 - 50 = 175 and 50 - 25 =
            // 25. The tops stay as they were.
            Assert.Equal(new[] { 175f, 0f, 25f, 100f }, new[] { s[0].Left, s[0].Top, s[1].Left, s[1].Top });
        }

        [Fact]
        public void AlignInMatrixFillsTheRowsWithSpacing()
        {
            // The shapes fill the grid row by row in selection order: the first two form the top
            // row.
            var s = Shapes(new float[] { 0, 0, 40, 20 }, new float[] { 300, 10, 60, 30 }, new float[] { 50, 200, 20, 20 }, new float[] { 400, 300, 40, 40 });
            AddInHost.WhenFormOpens<AlignInMatrixForm>(form =>
            {
                Find<CheckEdit>(form, "RowsRadio").Checked = true;
                Find<SpinEdit>(form, "RowsEdit").Value = 2;
                Find<ComboBoxEdit>(form, "ColumnSpacingUnit").EditValue = "pt";
                Find<SpinEdit>(form, "ColumnSpacingEdit").Value = 10;
                Find<CheckButton>(form, "OriginTopLeft").Checked = true;
                Find<SimpleButton>(form, "OkButton").PerformClick();
            });
            host.Click("telteZo.AlignPosition.AlignInMatrix-1");
            // Columns 40 and 60 wide, rows 30 and 40 high.
            Assert.Equal(new[] { 0f, 50f, 0f, 50f }, s.Select(x => x.Left));
            // The second column starts at 40 + 10 = 50. The second row starts right under the
            // first at 30, because no row spacing is set.
            Assert.Equal(new[] { 0f, 0f, 30f, 30f }, s.Select(x => x.Top));
        }

        [Fact]
        public void AlignInTablePutsTheShapeIntoTheCornerOfItsCell()
        {
            var s = Shapes(new float[] { 350, 250, 20, 20 });
            var table = slide.Shapes.AddTable(2, 2, 100, 100, 400, 200);
            // Added to the selection last, the table is the master. A 2 x 2 table over 400 x 200
            // has 200 x 100 cells.
            table.Select(MsoTriState.msoFalse);
            AddInHost.WhenFormOpens<AlignInTableForm>(form =>
            {
                Find<CheckButton>(form, "AlignmentTopLeft").Checked = true;
                Find<ComboBoxEdit>(form, "HorizontalMarginUnit").EditValue = "pt";
                Find<SpinEdit>(form, "HorizontalMarginEdit").Value = 10;
                Find<ComboBoxEdit>(form, "VerticalMarginUnit").EditValue = "pt";
                Find<SpinEdit>(form, "VerticalMarginEdit").Value = 5;
                Find<SimpleButton>(form, "OkButton").PerformClick();
            });
            host.Click("telteZo.AlignPosition.AlignInTable-1");
            // The shape's centre (360, 260) lies in the cell whose corner is (300, 200); the
            // margins 10 and 5 are added to that corner.
            Assert.Equal(new[] { 310f, 205f }, new[] { s[0].Left, s[0].Top });
        }

        [Fact]
        public void ArrangeCircularPutsTheShapesRoundATaggedGuide()
        {
            var s = Shapes(new float[] { 0, 0, 20, 20 }, new float[] { 100, 0, 20, 20 }, new float[] { 100, 100, 20, 20 }, new float[] { 0, 100, 20, 20 });
            // Closed, the dialog takes its preview back (the host's undo).
            int count = slide.Shapes.Count;
            // The count is taken before the click so any preview shape left behind would show up.
            AddInHost.WhenFormOpens<ArrangeCircularForm>(form => Find<SimpleButton>(form, "CloseButton").PerformClick());
            host.Click("telteZo.AlignPosition.ArrangeCircular-1");
            Assert.Equal(count, slide.Shapes.Count);
            Assert.Equal(new[] { 0f, 100f, 100f, 0f, 0f, 0f, 100f, 100f, 0f, 0f, 0f, 0f }, s.Select(x => x.Left).Concat(s.Select(x => x.Top)).Concat(s.Select(x => x.Rotation)));
            AddInHost.WhenFormOpens<ArrangeCircularForm>(form => Find<SimpleButton>(form, "OkButton").PerformClick());
            // The unit is removed in finally so later tests run with the default unit.
            Settings.Write("unitOfMeasurement", "cm");
            try
            {
                host.Click("telteZo.AlignPosition.ArrangeCircular-1");
            }
            finally
            {
                Settings.Delete("unitOfMeasurement");
            }
            // Radius (120 - 20 * 2 / 3) / 2 pt, rounded to 1.9 cm = 53.86 pt, round the centre
            // (60, 60); the first shape at the top.
            Assert.Equal(new[] { 50f, 103.86f, 50f, -3.86f }, s.Select(x => (float)System.Math.Round(x.Left, 2)));
            Assert.Equal(new[] { -3.86f, 50f, 103.86f, 50f }, s.Select(x => (float)System.Math.Round(x.Top, 2)));
            // Each shape is turned by its angle around the circle, starting at 0 for the top one.
            Assert.Equal(new[] { 0f, 90f, 180f, 270f }, s.Select(x => x.Rotation));
            // After OK, the shapes and the guide are grouped and the group is selected.
            var group = host.App.ActiveWindow.Selection.ShapeRange[1];
            var guide = group.GroupItems.Cast<Shape>().Single(x => x.AutoShapeType == MsoAutoShapeType.msoShapeOval);
            // The guide's width is the diameter, 2 x 53.86.
            Assert.Equal(107.72f, guide.Width, 2);
            Assert.Contains("clockwise=\"1\"", guide.Tags[ArrangeCircularForm.TAG_NAME]);
            AddInHost.WhenFormOpens<ArrangeCircularForm>(form =>
            {
                Find<SpinEdit>(form, "OffsetEdit").Value = 90;
                Find<SimpleButton>(form, "OkButton").PerformClick();
            });
            host.Click("telteZo.AlignPosition.ArrangeCircular-1");
            // Opened again on the group, the guide's circle stays and the first shape moves a quarter on.
            Assert.Equal(new[] { 103.86f, 50f, 90f }, new[] { (float)System.Math.Round(s[0].Left, 2), s[0].Top, s[0].Rotation });
        }
    }
}
