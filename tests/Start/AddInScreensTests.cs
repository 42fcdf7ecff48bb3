using System.Linq;
using System.Windows.Forms;
using telteZo.Core;
using telteZo.Forms;
using Xunit;

namespace Tests.Start
{
    /// <summary>
    /// The add-in's own screens, opened from its ribbon controls.
    /// </summary>
    [Collection("AddIn")]
    public class AddInScreensTests
    {
        private readonly AddInHost host;

        public AddInScreensTests(AddInHost host)
        {
            this.host = host;
        }

        private static T Find<T>(Control form, string name) where T : Control
        {
            return form.Controls.Find(name, true).OfType<T>().Single();
        }

        [Fact]
        public void OptionsAreReadAndWrittenToUserXml()
        {
            host.App.Presentations.Add();
            Settings.Write("taskPaneAutoShow", true);
            bool shown = false;
            AddInHost.WhenFormOpens<Options>(form =>
            {
                var check = Find<DevExpress.XtraEditors.CheckEdit>(form, "TaskPaneAutoShowCheck");
                shown = check.Checked;
                check.Checked = false;
                Find<DevExpress.XtraEditors.SimpleButton>(form, "OkButton").PerformClick();
            });
            host.Click("ee_1002");
            Assert.True(shown);
            Assert.False(Settings.Read("taskPaneAutoShow", true));
            Assert.Contains("name=\"taskPaneAutoShow\" value=\"0\"", System.IO.File.ReadAllText(Paths.User + "User.xml"));
            // The other tests of the host expect the pane to open with each window.
            Settings.Delete("taskPaneAutoShow");
        }
    }
}
