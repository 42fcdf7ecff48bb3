using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using telteZo.Core;
using telteZo.Helpers;
using Xunit;

namespace Tests.Core
{
    /// <summary>
    /// Without an activation record from the licence server the installation stays unlicensed,
    /// whatever the user enters and whether or not a server answers.
    /// </summary>
    [Collection("Core")]
    public class LicenseTests
    {
        private readonly CoreFixture fixture;

        public LicenseTests(CoreFixture fixture)
        {
            this.fixture = fixture;
            // Each test resets the licence state: no stored record, no trial flag and a
            // well-formed key. Only then is it initialized, so the status is worked out from
            // exactly these settings.
            fixture.WriteProgramXml("");
            Settings.Delete("licenseData");
            Settings.Delete("trialInstall");
            Settings.Write("licenseKey", "1234-5678-9012-3456");
            LicenseManager.InitializeFast();
        }

        [Fact]
        public void NewInstallationIsNotLicensed()
        {
            Assert.Equal(LicenseManager.Status.NewInstallation, LicenseManager.LicenseStatus);
            Assert.Equal(DateTime.MinValue, LicenseManager.ExpirationDate);
            Assert.Equal("1234-5678-9012-3456", LicenseManager.LicenseKey);
            Assert.False(LicenseManager.GetTrialInstallFlag());
        }

        [Fact]
        public void ActivationWithoutServiceGetsNoResponse()
        {
            // The program settings are empty, so no service URL is known and neither argument
            // combination gets an answer.
            Assert.Null(LicenseManager.Activate(false, true));
            Assert.Null(LicenseManager.Activate(true, true));
            Assert.Equal(LicenseManager.Status.NewInstallation, LicenseManager.LicenseStatus);
        }

        [Fact]
        public void ActivationWithUnreachableServiceGetsNoResponse()
        {
            // FreePort gives a port nothing listens on, so the connection is refused.
            fixture.WriteProgramXml($"<setting name=\"serviceUrl\" value=\"http://127.0.0.1:{FreePort()}/\"/>");

            Assert.Null(LicenseManager.Activate(false, true));
            Assert.Equal(LicenseManager.Status.NewInstallation, LicenseManager.LicenseStatus);
        }

        [Fact]
        public void RefusingServerLeavesTheInstallationUnlicensed()
        {
            var port = FreePort();
            string body = null;
            // A one-shot server answers a single request with "invalid" and records its path and
            // body.
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                listener.Start();
                var server = new Thread(() =>
                {
                    var context = listener.GetContext();
                    using (var reader = new StreamReader(context.Request.InputStream))
                    {
                        body = context.Request.Url.AbsolutePath + "?" + reader.ReadToEnd();
                    }
                    var reply = System.Text.Encoding.UTF8.GetBytes("invalid");
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                    context.Response.Close();
                });
                server.Start();
                // The service URL is written only after the server has started. The request goes
                // to this base plus "activate".
                fixture.WriteProgramXml($"<setting name=\"serviceUrl\" value=\"http://127.0.0.1:{port}/services/\"/>");

                var verdict = LicenseManager.Activate(false, true);

                // The timeout keeps the test from hanging if the request never comes. Leaving the
                // using block stops the listener.
                server.Join(5000);
                Assert.Equal("invalid", verdict);
            }

            // The body is checked only after the server thread has written it.
            Assert.StartsWith("/services/activate?product=1", body);
            Assert.Contains("&licenseKey=1234-5678-9012-3456", body);
            Assert.Equal(LicenseManager.Status.NewInstallation, LicenseManager.LicenseStatus);
        }

        [Fact]
        public void UnreadableActivationRecordIsRefused()
        {
            // Text that is not encrypted, and an encrypted record with too few ";"-separated
            // fields, are both refused without changing the status.
            Assert.False(LicenseManager.SetExpirationDate("not an activation key"));
            Assert.False(LicenseManager.SetExpirationDate(EncryptionHelpers.Encrypt("only;two")));
            Assert.Equal(LicenseManager.Status.NewInstallation, LicenseManager.LicenseStatus);

            // A damaged stored record gives EntryNotValid rather than NewInstallation.
            Settings.Write("licenseData", "damaged");
            LicenseManager.InitializeFast();
            Assert.Equal(LicenseManager.Status.EntryNotValid, LicenseManager.LicenseStatus);
        }

        /// <summary>
        /// Valid keys are four groups of four digits joined by hyphens. Missing digits, missing
        /// hyphens, letters and an empty key fail.
        /// </summary>
        [Theory]
        [InlineData("1234-5678-9012-3456", true)]
        [InlineData("1234-5678-9012-345", false)]
        [InlineData("1234567890123456", false)]
        [InlineData("abcd-5678-9012-3456", false)]
        [InlineData("", false)]
        public void LicenseKeyMustHaveTheFormOfTheActivationForm(string key, bool valid)
        {
            Assert.Equal(valid, LicenseManager.ValidateLicenseKey(key));
        }

        [Fact]
        public void TrialIsRecordedButGrantsNothingWithoutARecord()
        {
            LicenseManager.SetTrialInstallFlag(true);

            Assert.True(LicenseManager.GetTrialInstallFlag());
            Assert.Equal(LicenseManager.Status.NewInstallation, LicenseManager.LicenseStatus);
        }

        /// <summary>
        /// Port 0 lets the system pick a free port, which is released at once. Another process
        /// could take it before the test uses it.
        /// </summary>
        private static int FreePort()
        {
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }
    }
}
