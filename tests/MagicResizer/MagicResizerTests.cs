using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.Office.Core;
using telteZo.Core;
using telteZo.Modules.MagicResizer;
using Tests.Start;
using Xunit;

namespace Tests.MagicResizer
{
    /// <summary>
    /// Proportional resizing with line, font and margin scaling from the chosen origin.
    /// </summary>
    [Collection("AddIn")]
    public class MagicResizerTests
    {
        private readonly AddInHost host;

        public MagicResizerTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        /// <summary>
        /// Find searches the whole control tree. Single throws unless exactly one control of that
        /// name and type exists.
        /// </summary>
        private static T Find<T>(Control form, string name) where T : Control
        {
            return form.Controls.Find(name, true).OfType<T>().Single();
        }

        private Microsoft.Office.Interop.PowerPoint.Shape Resize(string origin)
        {
            var pres = host.App.Presentations.Add();
            var slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[4]);
            host.App.ActiveWindow.View.GotoSlide(1);
            var shape = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 100, 100, 200, 100);
            shape.Line.Weight = 2;
            shape.TextFrame2.TextRange.Text = "Text";
            shape.TextFrame2.TextRange.Font.Size = 20;
            shape.TextFrame2.MarginLeft = 7.2f;
            shape.TextFrame2.MarginTop = 7.2f;
            shape.Select();
            // The handler is registered before the click because the form opens during the click
            // and is answered from here.
            AddInHost.WhenFormOpens<MagicResizerForm>(form =>
            {
                Find<CheckEdit>(form, "RadioPercent").Checked = true;
                form.EditPercent.Value = 0.5m;
                foreach (var check in new[] { "CheckLineWeight", "CheckFontSize", "CheckTextMargin", "CheckTextIndent" })
                {
                    Find<CheckEdit>(form, check).Checked = true;
                }
                Find<CheckButton>(form, origin).Checked = true;
                Find<SimpleButton>(form, "OkButton").PerformClick();
            });
            host.Click("telteZo.MagicResizer.MagicResizer-1");
            return shape;
        }

        [Fact]
        public void HalfSizeFromTopLeftScalesLineFontAndMargins()
        {
            var shape = Resize("OriginTopLeft");
            // A top-left origin keeps Left and Top at 100.
            Assert.Equal(100f, shape.Width, 2);
            Assert.Equal(50f, shape.Height, 2);
            Assert.Equal(100f, shape.Left, 2);
            Assert.Equal(100f, shape.Top, 2);
            Assert.Equal(1f, shape.Line.Weight, 2);
            Assert.Equal(10f, shape.TextFrame2.TextRange.Font.Size, 2);
            Assert.Equal(3.6f, shape.TextFrame2.MarginLeft, 2);
            Assert.Equal(3.6f, shape.TextFrame2.MarginTop, 2);
        }

        [Fact]
        public void HalfSizeFromTheMiddleKeepsTheCentre()
        {
            // The 200 by 100 shape at 100, 100 has its centre at 200, 150. At 100 by 50 that
            // centre gives left 150 and top 125.
            var shape = Resize("OriginMiddleCenter");
            Assert.Equal(150f, shape.Left, 2);
            Assert.Equal(125f, shape.Top, 2);
            Assert.Equal(100f, shape.Width, 2);
        }
    }
}
