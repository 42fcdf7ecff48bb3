using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using Tests.Start;
using Xunit;

namespace Tests.Admin
{
    /// <summary>
    /// Admin's jobs: the master's default font size and the shape dimensions dialog.
    /// </summary>
    [Collection("AddIn")]
    public class AdminTests
    {
        private readonly AddInHost host;

        public AdminTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        private static T Find<T>(Control form, string name) where T : Control
        {
            return form.Controls.Find(name, true).OfType<T>().Single();
        }

        private static float Value(Control form, string name)
        {
            return float.Parse(Find<SpinEdit>(form, name).Text, CultureInfo.CurrentCulture);
        }

        [Fact]
        public void DefaultFontSizeIsTwelveOnEveryLevel()
        {
            var pres = host.App.Presentations.Add();
            var levels = pres.SlideMaster.TextStyles[PpTextStyleType.ppDefaultStyle].Levels;
            levels[3].Font.Size = 30;
            host.Click("telteZo.Admin.SetDefaultFontSize-1");
            Assert.All(Enumerable.Range(1, 9), i => Assert.Equal(12f, levels[i].Font.Size));
        }

        [Fact]
        public void ShapeDimensionsShowAndApplyFromTheChosenOrigin()
        {
            var pres = host.App.Presentations.Add();
            var slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[4]);
            host.App.ActiveWindow.View.GotoSlide(1);
            var shape = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 72, 36, 144, 72);
            shape.Select();
            float xCm = 0, xIn = 0, centre = 0, middle = 0;
            AddInHost.WhenFormOpens<telteZo.Modules.Admin.ShapeDimensionsForm>(form =>
            {
                xCm = Value(form, "XCm");
                xIn = Value(form, "XIn");
                Find<CheckButton>(form, "OriginMiddleCenter").Checked = true;
                centre = Value(form, "XPt");
                middle = Value(form, "YPt");
                Find<SpinEdit>(form, "WidthPt").Text = "200";
                Find<SimpleButton>(form, "OkButton").PerformClick();
                form.Close();
            });
            host.Click("telteZo.Admin.ShapeDimensions-1");
            Assert.Equal(2.54f, xCm, 2);
            Assert.Equal(1f, xIn, 2);
            Assert.Equal(144f, centre, 2);
            Assert.Equal(72f, middle, 2);
            Assert.Equal(200f, shape.Width, 2);
            Assert.Equal(44f, shape.Left, 2);
            Assert.Equal(36f, shape.Top, 2);
        }
    }
}
