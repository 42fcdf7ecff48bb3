using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using telteZo.Modules.FormatWizard;
using Tests.Start;
using Win32;
using Xunit;

namespace Tests.FormatWizard
{
    /// <summary>
    /// Formats: a preset of the style, one saved to My Formats, and one carried by the advanced
    /// format painter.
    /// </summary>
    [Collection("AddIn")]
    public class PresetTests
    {
        private readonly AddInHost host;

        public PresetTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        private Slide NewSlide()
        {
            var pres = host.App.Presentations.Add();
            var slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[4]);
            host.App.ActiveWindow.View.GotoSlide(1);
            return slide;
        }

        private static System.Collections.Generic.IEnumerable<Control> All(Control control) => control.Controls.Cast<Control>().SelectMany(c => All(c).Prepend(c));

        private static void Only(Form form, params string[] checks)
        {
            foreach (var check in All(form).OfType<CheckEdit>().OrderBy(c => !c.Name.StartsWith("All")))
            {
                check.Checked = checks.Contains(check.Name);
            }
        }

        [Fact]
        public void APresetPlacesTheShapeInTheStylesDrawingArea()
        {
            TestStyle.Install(host.App, ("FormatWizard.xml", Encoding.UTF8.GetBytes(
                "<rendavo><preset id=\"Half\" name=\"Half\"><position width=\"drawingAreaWidth / 2\" center=\"drawingAreaLeft + drawingAreaWidth / 2\"/></preset></rendavo>")));
            try
            {
                var box = NewSlide().Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 100, 50);
                box.Select();
                host.Click("telteZo.FormatWizard.ApplyPreset-1", "Half;Half");
                Assert.Equal(450, box.Width);
                Assert.Equal(255, box.Left);
            }
            finally
            {
                TestStyle.Remove();
            }
        }

        [Fact]
        public void MyFormatsKeepsTheChosenPositionAndSize()
        {
            File.Delete(telteZo.Modules.FormatWizard.FormatWizard.MyFormatsXmlPath);
            NewSlide().Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 10, 20, 100, 50).Select();
            AddInHost.WhenFormOpens<AddToMyFormatsForm>(form =>
            {
                Only(form, "XCheck", "LeftCheck", "YCheck", "TopCheck", "WidthCheck", "HeightCheck");
                form.Controls.Find("NameEdit", true).Single().Text = "Box";
                form.Controls.Find("GroupEdit", true).OfType<ComboBoxEdit>().Single().SelectedIndex = 0;
                form.Controls.Find("OkButton", true).OfType<SimpleButton>().Single().PerformClick();
            });
            host.Click("telteZo.FormatWizard.AddToMyFormats-1");
            var position = telteZo.Modules.FormatWizard.FormatWizard.GetMyFormatsXmlDoc().SelectSingleNode("/rendavo/preset[@name='Box']/position");
            Assert.Equal(new[] { "10", "20", "100", "50" }, new[] { "left", "top", "width", "height" }.Select(a => position.Attributes[a]?.Value));
        }

        [Fact]
        public void MyFormatsSavesWhenTheFileIsGoneAsTheDialogShows()
        {
            var path = telteZo.Modules.FormatWizard.FormatWizard.MyFormatsXmlPath;
            NewSlide().Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 10, 20, 100, 50).Select();
            using (var form = new AddToMyFormatsForm(telteZo.Modules.FormatWizard.FormatWizard.GetMyFormatsXmlDoc()))
            {
                File.Delete(path);
                AddInHost.WhenFormOpens<AddToMyFormatsForm>(shown =>
                {
                    Only(shown, "WidthCheck");
                    shown.Controls.Find("NameEdit", true).Single().Text = "Wide";
                    shown.Controls.Find("OkButton", true).OfType<SimpleButton>().Single().PerformClick();
                });
                form.ShowDialog();
            }
            var position = telteZo.Modules.FormatWizard.FormatWizard.GetMyFormatsXmlDoc().SelectSingleNode("/rendavo/preset[@name='Wide']/position");
            Assert.Equal("100", position.Attributes["width"].Value);
        }

        [Fact]
        public void ThePainterFormatsEachNextSelectionUntilEscape()
        {
            var slide = NewSlide();
            var source = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 100, 50);
            source.Fill.ForeColor.RGB = 0x0000FF;
            var next = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 200, 0, 100, 50);
            var last = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 400, 0, 100, 50);
            source.Select();
            AddInHost.WhenFormOpens<AddToMyFormatsForm>(form =>
            {
                Only(form, "FillCheck");
                form.Controls.Find("OkButton", true).OfType<SimpleButton>().Single().PerformClick();
            });
            host.Click("telteZo.FormatWizard.AdvancedFormatPainter-1");
            next.Select();
            Assert.Equal(0x0000FF, next.Fill.ForeColor.RGB);
            Win32Stub.KeyEvent(0x1B, true);
            Win32Stub.KeyEvent(0x1B, false);
            last.Select();
            Assert.NotEqual(0x0000FF, last.Fill.ForeColor.RGB);
        }
    }
}
