using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using DevExpress.XtraEditors;
using telteZo.Core;
using Xunit;

namespace Tests.Start
{
    /// <summary>
    /// The update check: the update service names an MSI, the Update dialog downloads it and starts the updater
    /// (zallaLor) from the program folder, which runs the installer on it: the stand-in msiexec (stubs/Windows, on the
    /// path from run-tests.sh) records its arguments in the system's temp folder, where the updater reads the MSI's path.
    /// </summary>
    [Collection("AddIn")]
    public class UpdateTests
    {
        [Fact]
        public void TheDownloadedUpdateIsInstalledByTheUpdater()
        {
            var msi = new byte[] { 1, 2, 3, 4, 5 };
            var msiexec = Path.Combine(Path.GetTempPath(), "msiexec.txt");
            File.Delete(msiexec);
            var listener = AddInHost.Listen(out var port);
            new Thread(() =>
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
            }).Start();
            ProgramFolder.Write($"<setting name=\"serviceUrl\" value=\"http://127.0.0.1:{port}/\"/>");
            try
            {
                // Download now; once it is complete, install when PowerPoint closes.
                AddInHost.WhenFormOpens<telteZo.Forms.Update>(form =>
                {
                    var button = form.Controls.Find("Button", true).OfType<SimpleButton>().Single();
                    var continueWorking = form.Controls.Find("ContinueWorking", true).OfType<CheckEdit>().Single();
                    AddInHost.WhenFormOpens<telteZo.Forms.Update>(complete =>
                    {
                        continueWorking.Checked = true;
                        button.PerformClick();
                    }, complete => continueWorking.Visible);
                    button.PerformClick();
                });
                UpdateManager.CheckForUpdate(false);

                Assert.Equal(msi, File.ReadAllBytes(UpdateManager.TempFolder + "setup.msi"));
                for (int i = 0; i < 100 && !File.Exists(msiexec); i++)
                    Thread.Sleep(100);
                Assert.Equal("/i " + UpdateManager.TempFolder + "setup.msi", File.ReadAllText(msiexec).Trim());
            }
            finally
            {
                listener.Close();
                ProgramFolder.Write("");
                UpdateManager.DeleteTempFilesAndFolders();
                UpdateManager.UpdatePending = false;
                File.Delete(msiexec);
            }
        }
    }
}
