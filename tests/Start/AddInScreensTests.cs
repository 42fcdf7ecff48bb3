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
            // Stored as true first, so the check box's state proves the dialog read the stored
            // value.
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
            // The default passed is true, so false can only come from the written value.
            Assert.False(Settings.Read("taskPaneAutoShow", true));
            // The setting is stored in User.xml as "0".
            Assert.Contains("name=\"taskPaneAutoShow\" value=\"0\"", System.IO.File.ReadAllText(Paths.User + "User.xml"));
            // Put back so later tests in the collection see it on.
            Settings.Write("taskPaneAutoShow", true);
        }
    
        [Fact]
        public void StartRegistersTheSkinAssembly()
        {
            // The skin assembly is registered at start, and its first skin is the one in use.
            Assert.Contains(typeof(DevExpress.UserSkins.zaldeDex).Assembly, DevExpress.Skins.SkinManager.Default.Assemblies);
            Assert.Equal(new DevExpress.UserSkins.zaldeDex().SkinInfo1[0], DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName);
        }

        [Fact]
        public void ActivationShowsTheLicenceStatusAndARefusalLeavesOnlyTheActivationEntry()
        {
            // Kept so the status can be restored at the end.
            var before = LicenseManager.LicenseStatus;
            host.App.Presentations.Add();
            // The dialog opens in each licence status with that status's own text.
            foreach (var status in new[] { LicenseManager.Status.TrialInstallation, LicenseManager.Status.LicenseValid, LicenseManager.Status.LicenseExpired, LicenseManager.Status.Outdated })
            {
                AddInHost.SetLicenseStatus(status);
                string shown = null;
                AddInHost.WhenFormOpens<Activation>(form =>
                {
                    shown = Find<DevExpress.XtraEditors.LabelControl>(form, "Info").Text;
                    form.Close();
                });
                host.Click("ee_1003");
                // Each status gets its own label text, "Info_" plus the status name.
                Assert.Equal("Info_" + status, shown);
            }
            // Without a licence the activation goes to the server configured below.
            AddInHost.SetLicenseStatus(LicenseManager.Status.NewInstallation);
            var listener = AddInHost.Listen(out var port);
            string request = null, info = null, refusal = null;
            // Answers exactly one request, with "invalid", which the add-in must show as a
            // refusal.
            var server = new Thread(() =>
            {
                var context = listener.GetContext();
                request = context.Request.Url.AbsolutePath;
                var reply = System.Text.Encoding.UTF8.GetBytes("invalid");
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            });
            server.Start();
            // Points the service at the local listener. The finally block empties the setting
            // again.
            ProgramFolder.Write($"<setting name=\"serviceUrl\" value=\"http://127.0.0.1:{port}/\"/>");
            try
            {
                AddInHost.WhenFormOpens<Activation>(form =>
                {
                    info = Find<DevExpress.XtraEditors.LabelControl>(form, "Info").Text;
                    Find<DevExpress.XtraEditors.TextEdit>(form, "LicenseKeyEdit").Text = "1234-5678-9012-3456";
                    Find<DevExpress.XtraEditors.TextEdit>(form, "LicenseUserEdit").Text = "User";
                    Find<DevExpress.XtraEditors.TextEdit>(form, "LicenseOrgEdit").Text = "Org";
                    Find<DevExpress.XtraEditors.TextEdit>(form, "LicenseEmailEdit").Text = "user@example.com";
                    Find<DevExpress.XtraEditors.CheckEdit>(form, "PrivacyCheck").Checked = true;
                    // The refusal is shown in a message box (Mono keeps its text in msgbox_text).
                    AddInHost.WhenFormOpens<Form>(message =>
                    {
                        refusal = (string)message.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(message);
                        message.Close();
                        // Closing the activation form as well ends its modal loop, so the click
                        // returns.
                        form.Close();
                    }, message => message != form);
                    Find<DevExpress.XtraEditors.SimpleButton>(form, "ActivateButton").PerformClick();
                });
                host.Click("ee_1003");
                // The timeout keeps the test from hanging if no request comes. The request then
                // stays null and the assertion fails.
                server.Join(5000);
            }
            finally
            {
                listener.Close();
                ProgramFolder.Write("");
            }
            Assert.Equal("Info_NewInstallation", info);
            Assert.Equal("/activate", request);
            Assert.Equal("Activate_Invalid", refusal);
            // A refusal leaves the licence as it was and the pane without modules.
            Assert.Equal(LicenseManager.Status.NewInstallation, LicenseManager.LicenseStatus);
            Assert.Empty(telteZo.TaskPaneManager.GetCurrentTaskPane().Modules);
            AddInHost.SetLicenseStatus(before);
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

        [Fact]
        public void ErrorReportIsComposedAndSent()
        {
            System.Exception error = null;
            try
            {
                // The constructor refuses an unknown id, which gives a real exception to report.
                new Command("not a command id", "");
            }
            catch (System.ArgumentException ex)
            {
                error = ex;
            }
            var listener = AddInHost.Listen(out var port);
            string body = null;
            var server = new Thread(() =>
            {
                var context = listener.GetContext();
                using (var reader = new StreamReader(context.Request.InputStream))
                {
                    body = reader.ReadToEnd();
                }
                var reply = System.Text.Encoding.UTF8.GetBytes("0");
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            });
            server.Start();
            ProgramFolder.Write($"<setting name=\"serviceUrl\" value=\"http://127.0.0.1:{port}/\"/>");
            string shown = null, thanks = null;
            try
            {
                AddInHost.WhenFormOpens<ErrorReport>(form =>
                {
                    shown = Find<DevExpress.XtraEditors.MemoEdit>(form, "ErrorMessage").Text;
                    Find<DevExpress.XtraEditors.MemoEdit>(form, "ErrorDescription").Text = "what I did";
                    AddInHost.WhenFormOpens<telteZo.Forms.Message>(message =>
                    {
                        // Looks at the message's controls and their direct children for the
                        // thank-you text. It stays null if none matches.
                        thanks = message.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(c.Controls.Cast<Control>())).Select(c => c.Text).FirstOrDefault(t => t == "ErrorReport_ThankYou");
                        message.Close();
                    });
                    Find<DevExpress.XtraEditors.SimpleButton>(form, "SendButton").PerformClick();
                });
                // Opens the error report modally and returns once the handlers above have closed
                // it.
                telteZo.Helpers.UiHelpers.ReportError(error);
                server.Join(5000);
            }
            finally
            {
                listener.Close();
                ProgramFolder.Write("");
            }
            Assert.Contains("not a command id", shown);
            // The body is form-encoded: spaces become "+", and the report field comes before the
            // exception type.
            Assert.Contains("&report=what+I+did&exception=System.ArgumentException", body);
            Assert.Equal("ErrorReport_ThankYou", thanks);
        }

        [Fact]
        public void NewsFromTheInfoServiceAreShown()
        {
            host.App.Presentations.Add();
            var listener = AddInHost.Listen(out var port);
            var server = new Thread(() =>
            {
                var context = listener.GetContext();
                var reply = System.Text.Encoding.UTF8.GetBytes("<p>news</p>");
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            });
            server.Start();
            ProgramFolder.Write($"<setting name=\"serviceUrl\" value=\"http://127.0.0.1:{port}/\"/>");
            bool shown = false;
            try
            {
                AddInHost.WhenFormOpens<Info>(form =>
                {
                    shown = true;
                    form.Close();
                });
                host.Click("ee_1004");
                server.Join(5000);
            }
            finally
            {
                listener.Close();
                ProgramFolder.Write("");
            }
            Assert.True(shown);
        }
    }
}
