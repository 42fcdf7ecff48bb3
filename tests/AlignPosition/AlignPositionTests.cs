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
        private readonly AddInHost host;

        public AlignPositionTests(AddInHost host)
        {
            this.host = host;
        }

        private Slide slide;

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

        private Shape[] ABC() => Shapes(new float[] { 0, 0, 100, 50 }, new float[] { 200, 100, 50, 50 }, new float[] { 400, 200, 80, 40 });

        [Fact]
        public void AlignLeftMovesTheOthersOntoTheMastersLeft()
        {
            var s = ABC();
            host.Click("telteZo.AlignPosition.AlignLeft-1");
            Assert.Equal(new[] { 400f, 400f, 400f }, s.Select(x => x.Left));
            Assert.Equal(new[] { 0f, 100f, 200f }, s.Select(x => x.Top));
        }

        [Fact]
        public void AlignCenterCentresOnTheMaster()
        {
            var s = ABC();
            host.Click("telteZo.AlignPosition.AlignCenter-1");
            Assert.Equal(new[] { 390f, 415f, 400f }, s.Select(x => x.Left));
        }

        [Fact]
        public void DistributeWithCtrlLeavesEqualGapsAcrossTheSlide()
        {
            var s = ABC();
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
            var z = s.Select(x => x.ZOrderPosition).ToArray();
            host.Click("telteZo.AlignPosition.Swap-1");
            Assert.Equal(new[] { 200f, 100f, 0f, 0f }, new[] { s[0].Left, s[0].Top, s[1].Left, s[1].Top });
            Assert.Equal(z.Reverse(), s.Select(x => x.ZOrderPosition));
        }

        [Fact]
        public void StackHorizontallyLinesThemUpBeforeTheMaster()
        {
            var s = Shapes(new float[] { 0, 0, 100, 50 }, new float[] { 300, 0, 100, 50 }, new float[] { 600, 0, 100, 50 });
            host.Click("telteZo.AlignPosition.StackHorizontally-1");
            Assert.Equal(new[] { 400f, 500f, 600f }, s.Select(x => x.Left));
        }

        [Fact]
        public void DuplicateRightPutsASelectedCopyBeside()
        {
            var s = Shapes(new float[] { 100, 100, 200, 100 });
            host.Click("telteZo.AlignPosition.DuplicateRight-1");
            Assert.Equal(2, slide.Shapes.Cast<Shape>().Count(x => x.Type == MsoShapeType.msoAutoShape));
            var copy = host.App.ActiveWindow.Selection.ShapeRange[1];
            Assert.NotSame(s[0], copy);
            Assert.Equal(311.34f, copy.Left, 2);
            Assert.Equal(100f, copy.Top);
        }

        [Fact]
        public void IncreaseDistanceSpreadsFromTheCentre()
        {
            var s = ABC();
            host.Click("telteZo.AlignPosition.IncreaseDistanceHorizontal-1");
            Assert.Equal(new[] { -2.835f, 200f, 402.835f }, s.Select(x => (float)System.Math.Round(x.Left, 3)));
        }

        [Fact]
        public void CenterOnACornerPutsTheShapesCentreOnIt()
        {
            var s = Shapes(new float[] { 0, 0, 20, 20 }, new float[] { 100, 100, 50, 50 });
            host.Click("telteZo.AlignPosition.CenterOnTopLeftCorner-1");
            Assert.Equal(new[] { 90f, 90f }, new[] { s[0].Left, s[0].Top });
        }

        [Fact]
        public void GoldenCanonPlacesAtTheGoldenSection()
        {
            var s = Shapes(new float[] { 0, 300, 50, 30 }, new float[] { 0, 0, 50, 90 });
            host.Click("telteZo.AlignPosition.AlignInGoldenCanon-1");
            Assert.Equal(20f, s[0].Top, 2);
        }

        [Fact]
        public void FlipSlideMirrorsTheShapes()
        {
            var s = Shapes(new float[] { 100, 100, 200, 50 });
            host.Click("telteZo.AlignPosition.FlipSlide-1");
            Assert.Equal(660f, s[0].Left);
        }

        [Fact]
        public void MultiplyAndDistributeAddsSpacedCopies()
        {
            var s = Shapes(new float[] { 50, 50, 100, 40 });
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
            var lefts = slide.Shapes.Cast<Shape>().Where(x => x.Type == MsoShapeType.msoAutoShape).Select(x => x.Left).OrderBy(x => x);
            Assert.Equal(new[] { 50f, 160f, 270f }, lefts);
        }
    }
}
