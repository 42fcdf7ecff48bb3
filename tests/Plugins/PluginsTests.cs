using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using telteZo.Core;
using Tests.Start;
using Xunit;

namespace Tests.Plugins
{
    /// <summary>
    /// Macro plugins of the customization's Plugins.xml, run through a ribbon click.
    /// </summary>
    [Collection("AddIn")]
    public class PluginsTests
    {
        private readonly AddInHost host;

        public PluginsTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
            // The macro file of the plugin and its entry; the list is read once, as at the start.
            Directory.CreateDirectory(Paths.Plugins);
            host.App.Presentations.Add().SaveAs(Paths.Plugins + "p.pptm");
            File.WriteAllText(Paths.Plugins + "Plugins.xml", "<rendavo><plugins><plugin id=\"Plugin1\" command=\"M\" filename=\"p.pptm\" label=\"L\" label_de=\"D\"/></plugins></rendavo>");
            typeof(telteZo.Modules.Plugins.Plugins).GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            new telteZo.Modules.Plugins.Plugins();
        }

        [Fact]
        public void RunsTheMacroOfThePlugin()
        {
            string ran = null;
            host.App.Macros["p.pptm!M"] = args => ran = "M";
            host.Click("telteZo.Plugins.Plugin1-1");
            Assert.Equal("M", ran);
            Assert.Equal("L", host.AddIn.GetLabel(new AddInHost.RibbonControl("telteZo.Plugins.Plugin1-1", "", null)));
        }

        [Fact]
        public void AnUnknownPluginIsAnError()
        {
            // The error comes in a plain message box.
            string caption = null;
            bool ran = false;
            host.App.Macros["p.pptm!M"] = args => ran = true;
            AddInHost.WhenFormOpens<Form>(box =>
            {
                caption = box.Text;
                box.Close();
            });
            host.Click("telteZo.Plugins.Plugin2-1");
            Assert.Equal("Deck Toolkit", caption);
            Assert.False(ran);
        }
    }
}
