using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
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
            Settings.Write("taskPaneAutoShow", true);
        }
    
        [Fact]
        public void StartRegistersTheSkinAssembly()
        {
            Assert.Contains(typeof(DevExpress.UserSkins.zaldeDex).Assembly, DevExpress.Skins.SkinManager.Default.Assemblies);
            Assert.Equal(new DevExpress.UserSkins.zaldeDex().SkinInfo1[0], DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName);
        }

        [Fact]
        public void ActivationRefusedByTheLicenceServerLeavesOnlyTheActivationEntry()
        {
            AddInHost.SetLicenseStatus(LicenseManager.Status.NewInstallation);
            host.App.Presentations.Add();
            var port = 0;
            var listener = new HttpListener();
            for (port = 16500 + new System.Random().Next(2000); !TryStart(listener, port); port++) { listener = new HttpListener(); }
            string request = null;
            var server = new Thread(() =>
            {
                var context = listener.GetContext();
                request = context.Request.Url.AbsolutePath;
                var reply = System.Text.Encoding.UTF8.GetBytes("invalid");
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            });
            server.Start();
            ProgramFolder.Write($"<setting name=\"serviceUrl\" value=\"http://127.0.0.1:{port}/\"/>");
            try
            {
                AddInHost.WhenFormOpens<Activation>(form =>
                {
                    Find<DevExpress.XtraEditors.TextEdit>(form, "LicenseKeyEdit").Text = "1234-5678-9012-3456";
                    Find<DevExpress.XtraEditors.TextEdit>(form, "LicenseUserEdit").Text = "User";
                    Find<DevExpress.XtraEditors.TextEdit>(form, "LicenseOrgEdit").Text = "Org";
                    Find<DevExpress.XtraEditors.TextEdit>(form, "LicenseEmailEdit").Text = "user@example.com";
                    Find<DevExpress.XtraEditors.CheckEdit>(form, "PrivacyCheck").Checked = true;
                    // The refusal is shown in a message box.
                    AddInHost.WhenFormOpens<Form>(message =>
                    {
                        message.Close();
                        form.Close();
                    }, message => message != form);
                    Find<DevExpress.XtraEditors.SimpleButton>(form, "ActivateButton").PerformClick();
                });
                host.Click("ee_1003");
                server.Join(5000);
            }
            finally
            {
                listener.Close();
                ProgramFolder.Write("");
            }
            Assert.Equal("/activate", request);
            Assert.Equal(LicenseManager.Status.NewInstallation, LicenseManager.LicenseStatus);
            Assert.Empty(telteZo.TaskPaneManager.GetCurrentTaskPane().Modules);
        }

        [Fact]
        public void AboutShowsTheVersionAndTheLicence()
        {
            host.App.Presentations.Add();
            string copyright = null, licence = null;
            AddInHost.WhenFormOpens<Splash>(form =>
            {
                copyright = Find<DevExpress.XtraEditors.LabelControl>(form, "Copyright").Text;
                licence = Find<DevExpress.XtraEditors.LabelControl>(form, "LicenseInfo").Text;
                Find<DevExpress.XtraEditors.SimpleButton>(form, "CloseButton").PerformClick();
            });
            host.Click("ee_1005");
            Assert.StartsWith(string.Format("Copyright_Version", LicenseManager.ProductVersion), copyright);
            Assert.False(string.IsNullOrEmpty(licence));
        }

        private static bool TryStart(HttpListener listener, int port)
        {
            try
            {
                listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                listener.Start();
                return true;
            }
            catch (HttpListenerException)
            {
                return false;
            }
        }
    }
}
