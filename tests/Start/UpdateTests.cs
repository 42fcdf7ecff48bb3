using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using telteZo.Core;
using Xunit;

namespace Tests.Start
{
    /// <summary>
    /// The update check: the update service names an MSI, the Update dialog downloads it and
    /// hands its path to the updater (zallaLor), which installs it once PowerPoint has exited.
    /// </summary>
    [Collection("AddIn")]
    public class UpdateTests
    {
        private readonly AddInHost host;

        public UpdateTests(AddInHost host)
        {
            this.host = host;
        }

        [Fact]
        public void UpdateIsDownloadedAndHandedToTheUpdater()
        {
            var msi = new byte[] { 1, 2, 3, 4, 5 };
            var listener = new HttpListener();
            int port = 18600 + new Random().Next(2000);
            while (true)
            {
                try { listener.Prefixes.Add($"http://127.0.0.1:{port}/"); listener.Start(); break; }
                catch (HttpListenerException) { listener = new HttpListener(); port++; }
            }
            var server = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var context = listener.GetContext();
                        var reply = context.Request.Url.AbsolutePath == "/update"
                            ? System.Text.Encoding.UTF8.GetBytes($"http://127.0.0.1:{port}/files/setup.msi")
                            : msi;
                        context.Response.ContentLength64 = reply.Length;
                        context.Response.OutputStream.Write(reply, 0, reply.Length);
                        context.Response.Close();
                    }
                }
                catch (Exception)
                {
                    // the listener was closed
                }
            });
            server.Start();
            ProgramFolder.Write($"<setting name=\"serviceUrl\" value=\"http://127.0.0.1:{port}/\"/>");
            try
            {
                AddInHost.WhenFormOpens<telteZo.Forms.Update>(form =>
                {
                    var button = form.Controls.Find("Button", true).OfType<DevExpress.XtraEditors.SimpleButton>().Single();
                    button.PerformClick();
                    var wait = new System.Windows.Forms.Timer { Interval = 50 };
                    var started = DateTime.Now;
                    wait.Tick += (s, e) =>
                    {
                        if (DateTime.Now - started > TimeSpan.FromSeconds(20))
                        {
                            form.Close();
                        }
                        if (File.Exists(UpdateManager.TempFolder + "setup.msi") && !form.Controls.Find("Progress", true).Single().Visible || form.IsDisposed)
                        {
                            wait.Dispose();
                            if (!form.IsDisposed)
                            {
                                AddInHost.WhenFormOpens<telteZo.Forms.Message>(message => message.Close());
                                button.PerformClick();
                            }
                        }
                    };
                    wait.Start();
                });
                // As in PowerPoint, the download reports back on the thread of the dialog.
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                UpdateManager.CheckForUpdate(false);
            }
            finally
            {
                listener.Close();
                ProgramFolder.Write("");
            }

            var target = UpdateManager.TempFolder + "setup.msi";
            using (var file = new FileStream(target, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                var bytes = new byte[16];
                Assert.Equal(msi, bytes.Take(file.Read(bytes, 0, bytes.Length)).ToArray());
            }
            Assert.Equal(target, File.ReadAllText(UpdateManager.SettingsPath));
            Assert.True(UpdateManager.UpdatePending);
        }
    }
}
