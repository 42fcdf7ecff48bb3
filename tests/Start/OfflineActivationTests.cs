using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using telteZo.Core;
using telteZo.Forms;
using telteZo.Helpers;
using Xunit;
using Message = telteZo.Forms.Message;

namespace Tests.Start
{
    /// <summary>
    /// Offline activation, offered when the licence server's answer is not understood: the request
    /// (and its QR code) is computed from this installation's data, and an answer that is not an
    /// activation record for it is refused, so the licence stays as it was.
    /// </summary>
    [Collection("AddIn")]
    public class OfflineActivationTests
    {
        private readonly AddInHost host;

        public OfflineActivationTests(AddInHost host)
        {
            this.host = host;
        }

        private static T Find<T>(Control form, string name) where T : Control => form.Controls.Find(name, true).OfType<T>().Single();

        /// <summary>Pastes the answer, clicks Activate and returns the message shown.</summary>
        private static string Answer(OfflineActivation form, string answer)
        {
            string text = null;
            // Registered before the click, so it catches the message that the click opens.
            // DialogResult closes it.
            AddInHost.WhenFormOpens<Message>(m => { text = Find<LabelControl>(m, "TextLabel").Text; m.DialogResult = DialogResult.OK; });
            Find<TextEdit>(form, "Step2Edit").Text = answer;
            Find<SimpleButton>(form, "ActivateButton").PerformClick();
            return text;
        }

        [Fact]
        public void RequestIsComputedFromTheInstallationAndWrongAnswersAreRefused()
        {
            AddInHost.SetLicenseStatus(LicenseManager.Status.NewInstallation);
            host.App.Presentations.Add();
            var listener = AddInHost.Listen(out var port);
            var server = new Thread(() =>
            {
                var context = listener.GetContext();
                var reply = System.Text.Encoding.UTF8.GetBytes("not an answer the add-in knows");
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            });
            server.Start();
            ProgramFolder.Write($"<setting name=\"serviceUrl\" value=\"http://127.0.0.1:{port}/\"/>");
            string request = null, wrong = null, echoed = null;
            System.Drawing.Size qr = System.Drawing.Size.Empty;
            try
            {
                AddInHost.WhenFormOpens<OfflineActivation>(form =>
                {
                    try
                    {
                        // The private field holds the request text exactly as the form shows it.
                        request = (string)typeof(OfflineActivation).GetField("licenseInfo", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form);
                        // The QR option has to be chosen before the button opens the QR form.
                        Find<CheckEdit>(form, "QRRadio").Checked = true;
                        AddInHost.WhenFormOpens<QR>(code => { qr = Find<PictureBox>(code, "QRPictureBox").Image.Size; code.Close(); });
                        Find<SimpleButton>(form, "QRButton").PerformClick();
                        // A well-formed encrypted answer that is not this installation's record
                        // must fail.
                        wrong = Answer(form, EncryptionHelpers.Encrypt("someone\\else\\entirely;2099-01-01;x"));
                        // Pasting the request back in as the answer gets its own refusal.
                        echoed = Answer(form, request);
                    }
                    finally
                    {
                        // Closing in finally ends the modal loop even when a step above throws.
                        form.Close();
                    }
                });
                AddInHost.WhenFormOpens<Activation>(form =>
                {
                    Find<TextEdit>(form, "LicenseKeyEdit").Text = "1234-5678-9012-3456";
                    Find<TextEdit>(form, "LicenseUserEdit").Text = "User";
                    Find<TextEdit>(form, "LicenseOrgEdit").Text = "Org";
                    Find<TextEdit>(form, "LicenseEmailEdit").Text = "user@example.com";
                    Find<CheckEdit>(form, "PrivacyCheck").Checked = true;
                    // The unknown answer is shown, then the offline activation opens.
                    AddInHost.WhenFormOpens<Form>(box => box.Close(), box => box != form);
                    Find<SimpleButton>(form, "ActivateButton").PerformClick();
                });
                host.Click("ee_1003");
                server.Join(5000);
            }
            finally
            {
                listener.Close();
                ProgramFolder.Write("");
            }

            // The request ends in a plain "&bs=128" (7 characters). The rest is encrypted text
            // with line breaks inside, so whitespace is removed before decrypting, and the plain
            // text ends in "&bs=128&cid=1".
            Assert.Equal(LicenseManager.UserData + "&bs=128&cid=1", EncryptionHelpers.Decrypt(Regex.Replace(request.Substring(0, request.Length - "&bs=128".Length), @"\s", "")));
            Assert.False(qr.IsEmpty);
            // The QR image is square.
            Assert.Equal(qr.Width, qr.Height);
            Assert.Equal("ActivateButton_ActivationFailed", wrong);
            Assert.Equal("ActivateButton_ActivationKeyIsLicenseInfo", echoed);
            // Neither wrong answer changes the licence.
            Assert.Equal(LicenseManager.Status.NewInstallation, LicenseManager.LicenseStatus);
        }
    }
}
