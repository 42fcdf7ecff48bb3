using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using NamedPipeWrapper;
using telteZo.Sync;
using Xunit;

namespace Tests.Sync
{
    /// <summary>
    /// The tray program told over the pipe "brivaNor" to sync, and the add-in's sync dialog
    /// talking to it.
    /// </summary>
    [Collection("Sync")]
    public class TrayTests
    {
        private readonly SyncFixture fixture;

        public TrayTests(SyncFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void StartSyncOverThePipeRepliesProgressAndSuccess()
        {
            fixture.Reset(new[] { "Styles.xml", "Icons/logo.png" }, new[] { "old.xml", SyncFixture.LastSync });
            var tray = fixture.StartTray();
            try
            {
                var replies = new BlockingCollection<string>();
                // Without reconnecting, Stop ends the client for good.
                var client = new NamedPipeClient<string>("brivaNor") { AutoReconnect = false };
                client.ServerMessage += (connection, message) => replies.Add(message);
                client.Start();
                Assert.True(client.WaitForConnection(5000));

                client.PushMessage("StartSync");
                var received = new List<string>();
                // Replies are read up to the first one that is not progress, waiting up to 30 s
                // for each. A timeout ends the loop with the last reply read.
                while (replies.TryTake(out var reply, 30000))
                {
                    received.Add(reply);
                    if (!reply.StartsWith("Progress="))
                    {
                        break;
                    }
                }
                client.Stop();

                Assert.Equal("Success", received.Last());
                Assert.Contains("Progress=InstallingFiles", received);
                Assert.True(File.Exists(Path.Combine(fixture.Customization, "Icons", "logo.png")));
                Assert.False(File.Exists(Path.Combine(fixture.Customization, "old.xml")));
            }
            finally
            {
                tray.Kill();
                tray.WaitForExit();
            }
        }

        /// <summary>
        /// The form's text and that of all controls below it, joined with "|".
        /// </summary>
        private static string Texts(Control control) => control.Text + "|" + string.Join("|", control.Controls.Cast<Control>().Select(Texts));

        /// <summary>
        /// Runs the add-in's sync on a UI thread: the dialog's progress line is read once it
        /// shows <paramref name="closeOn"/> (then the dialog is closed as a user would), and any
        /// message box is closed and its text kept.
        /// </summary>
        private static (bool result, string progress, List<string> messages) RunDialog(Func<bool> sync, string closeOn)
        {
            var result = false;
            string progress = null;
            var messages = new List<string>();
            var thread = new Thread(() =>
            {
                // A Forms timer ticks only through this thread's message loop, which runs while
                // the sync shows its modal dialogs.
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    // Copied first, because closing a form changes OpenForms.
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                    {
                        if (form is SyncForm)
                        {
                            var info = form.Controls.Find("ProgressInfo", true).Single().Text;
                            // A null closeOn never matches, so the dialog is left to close by
                            // itself.
                            if (info == closeOn)
                            {
                                progress = info;
                                ((IButtonControl)form.Controls.Find("CloseButton", true).Single()).PerformClick();
                            }
                        }
                        else
                        {
                            messages.Add(Texts(form));
                            form.Close();
                        }
                    }
                };
                timer.Start();
                result = sync();
                timer.Stop();
            });
            // WinForms dialogs need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(60000), "The sync dialog did not end.");
            return (result, progress, messages);
        }

        [Fact]
        public void SyncDialogStartsTheTrayProgramAndReportsSuccess()
        {
            fixture.Reset(new[] { "Styles.xml" }, new[] { SyncFixture.LastSync });
            try
            {
                // No tray program is started here: the sync has to start it itself.
                var (result, _, messages) = RunDialog(() => SyncManager.Sync(), null);

                Assert.True(result);
                Assert.Contains(messages, m => m.Contains("Sync_Success"));
                Assert.True(File.Exists(Path.Combine(fixture.Customization, "Styles.xml")));
            }
            finally
            {
                // Under Mono the tray program that the add-in started runs as mono with its exe as argument.
                foreach (var tray in Process.GetProcesses().Where(p => CommandLine(p).Contains(SyncManager.SyncExePath)))
                {
                    tray.Kill();
                    tray.WaitForExit();
                }
            }
        }

        private static string CommandLine(Process process)
        {
            // Read from /proc. A process that has ended or cannot be read gives "".
            try { return File.ReadAllText($"/proc/{process.Id}/cmdline"); } catch (IOException) { return ""; }
        }

        [Fact]
        public void SyncDialogShowsTheTrayProgramsError()
        {
            // The lock on the server makes the tray program refuse, and nothing is installed.
            fixture.Reset(new[] { "Styles.xml", "lock.txt" }, new[] { SyncFixture.LastSync });
            var tray = fixture.StartTray();
            try
            {
                var (result, progress, _) = RunDialog(() => SyncManager.Sync(), "SyncLocked");

                Assert.False(result);
                Assert.Equal("SyncLocked", progress);
                Assert.False(File.Exists(Path.Combine(fixture.Customization, "Styles.xml")));
            }
            finally
            {
                tray.Kill();
                tray.WaitForExit();
            }
        }

        [Fact]
        public void AdminModeLocksTheServerSyncsAndUnlocksAgain()
        {
            fixture.Reset(new[] { "Styles.xml" }, new[] { SyncFixture.LastSync });
            var tray = fixture.StartTray();
            try
            {
                var (result, _, messages) = RunDialog(() =>
                {
                    SyncManager.StartAdminMode();
                    return SyncManager.AdminMode;
                }, null);

                Assert.True(result);
                Assert.Contains(messages, m => m.Contains("StartAdminMode_Success"));
                var lockLine = File.ReadAllText(Path.Combine(fixture.Server, "lock.txt")).Split('\t');
                Assert.Equal(Environment.UserDomainName + "\\" + Environment.UserName, lockLine[0]);
                // Write checks left on the server would be counted as server files.
                Assert.Empty(Directory.GetFiles(fixture.Server, "write_check_*"));
                Assert.True(File.Exists(Path.Combine(fixture.Customization, "Styles.xml")));

                // Stopping admin mode removes the lock again.
                RunDialog(() => { SyncManager.StopAdminMode(); return true; }, null);

                Assert.False(SyncManager.AdminMode);
                Assert.False(File.Exists(Path.Combine(fixture.Server, "lock.txt")));
            }
            finally
            {
                tray.Kill();
                tray.WaitForExit();
            }
        }
    }
}
