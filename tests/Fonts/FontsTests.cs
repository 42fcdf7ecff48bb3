using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using telteZo.Modules.Fonts;
using Tests.Start;
using Xunit;

namespace Tests.Fonts
{
    /// <summary>
    /// Replacing one font by another over the whole presentation.
    /// </summary>
    [Collection("AddIn")]
    public class FontsTests
    {
        private readonly AddInHost host;

        public FontsTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        private static T Find<T>(Control form, string name) where T : Control
        {
            return form.Controls.Find(name, true).OfType<T>().Single();
        }

        private static Shape Box(Slide slide, string font)
        {
            // Both boxes get the same 100 x 20 point frame at 0,0; only their fonts tell them
            // apart.
            var box = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, 100, 20);
            box.TextFrame2.TextRange.Text = "Text";
            box.TextFrame2.TextRange.Font.Name = font;
            return box;
        }

        [Fact]
        public void OnlyTheSearchedFontIsReplaced()
        {
            var pres = host.App.Presentations.Add();
            var slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[4]);
            var calibri = Box(slide, "Calibri");
            var arial = Box(slide, "Arial");
            string replacement = null;
            AddInHost.WhenFormOpens<ReplaceFontsForm>(form =>
            {
                var search = Find<ComboBoxEdit>(form, "SearchLatinEdit");
                // EditValue takes the list's own item, found by its text, not a new string.
                search.EditValue = search.Properties.Items.Cast<object>().Single(i => i.ToString() == "Calibri");
                Find<CheckEdit>(form, "OtherRadio").Checked = true;
                var replace = Find<ComboBoxEdit>(form, "ReplaceLatinEdit");
                // The replacement is neither Calibri nor Arial, so a pass shows the replacement
                // happened and that Arial was left alone.
                var font = replace.Properties.Items.Cast<object>().Skip(3).First(i => i.ToString() != "Calibri" && i.ToString() != "Arial");
                replacement = font.ToString();
                replace.EditValue = font;
                form.DialogResult = DialogResult.OK;
            });
            host.Click("telteZo.Fonts.ReplaceFonts-1");
            // Null here means the dialog handler never ran.
            Assert.NotNull(replacement);
            Assert.Equal(replacement, calibri.TextFrame2.TextRange.Font.Name);
            Assert.Equal("Arial", arial.TextFrame2.TextRange.Font.Name);
        }

        [Fact]
        public void TheStylesFontPresetFormatsTheSelectedShape()
        {
            // A style whose Fonts.xml holds one preset: Arial, bold.
            TestStyle.Install(host.App, ("Fonts.xml", System.Text.Encoding.UTF8.GetBytes("<rendavo><fonts><font name=\"Arial\" bold=\"1\"/></fonts></rendavo>")));
            try
            {
                var pres = host.App.Presentations.Add();
                var box = Box(pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[4]), "Calibri");
                box.Select();
                var module = telteZo.TaskPaneManager.GetCurrentTaskPane().Modules["Fonts"];
                var button = (telteZo.Controls.TaskPaneDropButton)module.FindControl("ApplyFont");
                module.Execute("ApplyFont", button, "");
                // The drop menu opened by Execute is closed; its first item, the style's only
                // font, is then clicked directly.
                button.DropMenu.Close();
                button.DropMenu.Items[0].PerformClick();
                Assert.Equal("Arial", box.TextFrame2.TextRange.Font.Name);
                Assert.Equal(MsoTriState.msoTrue, box.TextFrame2.TextRange.Font.Bold);
            }
            finally
            {
                // Removed even on failure, so later tests see no test style.
                TestStyle.Remove();
            }
        }
    }
}
