using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Controls;
using telteZo.Core;
using Tests.Start;
using Xunit;

namespace Tests.MasterWizard
{
    /// <summary>
    /// Master elements from the style's MasterWizard.xml: inserted from the menu, cycled by id,
    /// shown or hidden by tag.
    /// </summary>
    [Collection("AddIn")]
    public class MasterWizardTests
    {
        private const string Tag = "RENDAVO_MASTERWIZARD";
        private readonly AddInHost host;

        public MasterWizardTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        private static byte[] Png(int width)
        {
            // Only the width differs, so the two variants can be told apart once inserted.
            using (var bitmap = new Bitmap(width, 10))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        private Presentation StyledDeck()
        {
            // Both menu items share the id "logo", making them variants of one element that Toggle
            // cycles through.
            TestStyle.Install(host.App,
                ("MasterWizard.xml", Encoding.UTF8.GetBytes("<rendavo><menu name=\"Logos\"><menuitem id=\"logo\" name=\"Small\" file=\"small.png\"/><menuitem id=\"logo\" name=\"Wide\" file=\"wide.png\"/></menu></rendavo>")),
                ("MasterWizard/small.png", Png(10)),
                ("MasterWizard/wide.png", Png(40)));
            var pres = host.App.Presentations.Add();
            pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]);
            return pres;
        }

        /// <summary>
        /// Master shapes belong to an element when their tag value equals its id.
        /// </summary>
        private static Shape[] Logos(Presentation pres) => pres.SlideMaster.Shapes.Cast<Shape>().Where(s => s.Tags[Tag] == "logo").ToArray();

        [Fact]
        public void ToggleCyclesTheVariantsOfAnElementOnTheMaster()
        {
            var pres = StyledDeck();
            try
            {
                host.Click("telteZo.MasterWizard.Toggle-1", "logo");
                // The presentation tag records the current variant: the first toggle shows index 1
                // (Wide), and the next one wraps to 0 (Small).
                Assert.Equal("1", pres.Tags["RENDAVO_MASTERWIZARD_logo"]);
                var wide = Logos(pres).Single();
                host.Click("telteZo.MasterWizard.Toggle-1", "logo");
                Assert.Equal("0", pres.Tags["RENDAVO_MASTERWIZARD_logo"]);
                // Single shows the earlier variant was replaced rather than added.
                var small = Logos(pres).Single();
                // The small image is 10 pixels wide and the wide one 40.
                Assert.True(small.Width < wide.Width);
            }
            finally
            {
                // The style is removed in finally so later tests do not read this
                // MasterWizard.xml.
                TestStyle.Remove();
            }
        }

        [Fact]
        public void TheMenuInsertsTheChosenElement()
        {
            var pres = StyledDeck();
            try
            {
                var module = telteZo.TaskPaneManager.GetCurrentTaskPane().Modules["MasterWizard"];
                var button = (TaskPaneDropButton)module.FindControl("ShowMasterWizard");
                module.Execute("ShowMasterWizard", button, "");
                // The first drop menu item is the Logos submenu, with its items in file order.
                var logos = (ToolStripMenuItem)button.DropMenu.Items[0];
                button.DropMenu.Close();
                Assert.Equal(new[] { "Small", "Wide" }, logos.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
                logos.DropDownItems[0].PerformClick();
                Assert.Single(Logos(pres));
            }
            finally
            {
                TestStyle.Remove();
            }
        }

        [Fact]
        public void ToggleByTagHidesAndShowsTheLayoutShapes()
        {
            var pres = host.App.Presentations.Add();
            var mark = pres.SlideMaster.CustomLayouts[2].Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 10, 10);
            mark.Tags.Add("MARK", "1");
            // Layout shapes tagged MARK are hidden by the first click and shown by the second.
            host.Click("telteZo.MasterWizard.ToggleByTagOrName-1", "icon¶MARK");
            Assert.Equal(MsoTriState.msoFalse, mark.Visible);
            host.Click("telteZo.MasterWizard.ToggleByTagOrName-1", "icon¶MARK");
            Assert.Equal(MsoTriState.msoTrue, mark.Visible);
        }
    }
}
