using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using telteZo.Core;
using telteZo.Modules.Backup;
using Tests.Start;
using Xunit;
using Message = telteZo.Forms.Message;

namespace Tests.Backup
{
    /// <summary>
    /// Automatic backups of the user folder: only the newest are kept; one is restored from the
    /// backups dialog; a refused one leaves the user folder as it was. The manual backup and restore, each through its file dialog.
    /// </summary>
    [Collection("AddIn")]
    public class BackupTests
    {
        private readonly AddInHost host;

        public BackupTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
            // The backup folder of Program.xml, whatever an earlier test left in User.xml.
            Settings.Delete("autoBackupPath");
        }

        private Exception failed;

        /// <summary>
        /// Automatic backups of this machine live in a per-machine folder under Backup.
        /// </summary>
        private static string MachineFolder => Path.Combine(ProgramFolder.Root, "Backup", Environment.MachineName + " [Windows]");

        [Fact]
        public void OnlyTheNewestBackupsAreKept()
        {
            Directory.CreateDirectory(MachineFolder);
            // The folder is emptied first so that only the backups made here are counted.
            foreach (var zip in Directory.GetFiles(MachineFolder))
                File.Delete(zip);
            for (int i = 0; i < 3; i++)
            {
                var old = Path.Combine(MachineFolder, "old" + i + ".zip");
                File.WriteAllText(old, "");
                // The old files are 10, 9 and 8 days old, which makes old2.zip the newest of them.
                File.SetLastWriteTimeUtc(old, DateTime.UtcNow.AddDays(-10 + i));
            }
            Assert.True(AutoBackup.Create());
            // Two by default: the new one and the newest of the old.
            var kept = Directory.GetFiles(MachineFolder, "*.zip").Select(Path.GetFileName).OrderBy(n => n).ToArray();
            Assert.Equal(2, kept.Length);
            Assert.Equal("old2.zip", kept[1]);
        }

        [Fact]
        public void TheUserFolderIsBackedUpAndRestoredThroughTheFileDialogs()
        {
            host.App.Presentations.Add();
            var zip = Path.Combine(ProgramFolder.Root, "Manual.zip");
            // Paths.User is used as a prefix with no separator added, so it ends in one.
            var marker = Paths.User + "Marker.txt";
            File.WriteAllText(marker, "backed up");
            try
            {
                // ChooseFile answers the next file dialog with this path. The message that follows
                // is answered with OK.
                AddInHost.ChooseFile(zip);
                AddInHost.WhenFormOpens<Message>(m => m.DialogResult = DialogResult.OK);
                host.Click("telteZo.Backup.BackupUserData-1");
                Assert.True(File.Exists(zip));
                // The marker is changed after the backup, so the restore has to bring back the
                // backed-up text.
                File.WriteAllText(marker, "changed");
                AddInHost.ChooseFile(zip);
                AddInHost.WhenFormOpens<Message>(m => m.DialogResult = DialogResult.OK);
                host.Click("telteZo.Backup.RestoreUserData-1");
                Assert.Equal("backed up", File.ReadAllText(marker));
            }
            finally
            {
                // Runs even when an assertion fails, so later tests find neither file.
                File.Delete(marker);
                File.Delete(zip);
            }
        }

        [Fact]
        public void ARefusedBackupLeavesTheUserFolderAsItWas()
        {
            // An archive without User.xml at its root.
            var zip = Path.Combine(ProgramFolder.Root, "NoUser.zip");
            var staged = Directory.CreateDirectory(Path.Combine(ProgramFolder.Root, "NoUser")).FullName;
            File.WriteAllText(Path.Combine(staged, "Other.txt"), "");
            ZipFile.CreateFromDirectory(staged, zip);
            // Only the archive is left. Its one entry is Other.txt.
            Directory.Delete(staged, true);
            var marker = Paths.User + "Marker.txt";
            File.WriteAllText(marker, "kept");
            try
            {
                // The archive is refused before the user folder is touched, so the marker keeps
                // its text.
                Assert.False(AutoBackup.Restore(zip));
                Assert.Equal("kept", File.ReadAllText(marker));
            }
            finally
            {
                File.Delete(marker);
                File.Delete(zip);
            }
        }

        [Fact]
        public void ABackupIsRestoredIntoTheUserFolder()
        {
            host.App.Presentations.Add();
            Directory.CreateDirectory(MachineFolder);
            foreach (var old in Directory.GetFiles(MachineFolder))
                File.Delete(old);
            // The backup: the user folder as it is, plus one file more.
            var zip = Path.Combine(MachineFolder, "restore.zip");
            var staged = Path.Combine(ProgramFolder.Root, "Staged");
            Directory.CreateDirectory(staged);
            var user = Path.Combine(ProgramFolder.Root, "User");
            foreach (var file in Directory.GetFiles(user, "*", SearchOption.AllDirectories))
            {
                // Cutting the folder and its separator off the path gives the file's relative path
                // inside the backup.
                var copy = Path.Combine(staged, file.Substring(user.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            File.WriteAllText(Path.Combine(staged, "Marker.txt"), "restored");
            if (!File.Exists(Path.Combine(staged, "User.xml")))
                File.WriteAllText(Path.Combine(staged, "User.xml"), "<rendavo/>");
            ZipFile.CreateFromDirectory(staged, zip);
            Directory.Delete(staged, true);
            // The restore may put folders next to the user folder. Any folder that is not in this
            // list is deleted afterwards.
            var before = Directory.GetDirectories(ProgramFolder.Root);
            string done = null;
            // The handlers are nested in the order the forms open: the backups dialog, then the
            // confirmation (answered Yes), then the result message, which is read and closes the
            // dialog.
            AddInHost.WhenFormOpens<AutoBackupForm>(form =>
            {
                AddInHost.WhenFormOpens<Message>(confirm =>
                {
                    AddInHost.WhenFormOpens<Message>(m =>
                    {
                        done = m.Controls.Find("TextLabel", true).OfType<LabelControl>().Single().Text;
                        m.DialogResult = DialogResult.OK;
                        form.Close();
                    });
                    confirm.DialogResult = DialogResult.Yes;
                });
                // Any failure is stored and the dialog is closed, so Click returns and the failure
                // is asserted afterwards.
                try
                {
                    var tree = form.Controls.Find("PreviousBackupsTree", true).OfType<TreeList>().Single();
                    // PathColumn is a private field, so it is read by reflection.
                    var path = (TreeListColumn)typeof(AutoBackupForm).GetField("PathColumn", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form);
                    // The first top-level node holds the backups as children. This one is found by
                    // the end of its path.
                    tree.FocusedNode = tree.Nodes[0].Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().Single(n => ((string)n.GetValue(path)).EndsWith("restore.zip"));
                    form.Controls.Find("RestoreBackupButton", true).OfType<SimpleButton>().Single().PerformClick();
                }
                catch (Exception ex)
                {
                    failed = ex;
                    form.Close();
                }
            });
            host.Click("telteZo.Backup.AutoBackup-1");
            try
            {
                Assert.Null(failed);
                // The message label holds the text key rather than a translated text.
                Assert.Equal("RestoreBackup_Success", done);
                Assert.Equal("restored", File.ReadAllText(Paths.User + "Marker.txt"));
            }
            finally
            {
                File.Delete(Paths.User + "Marker.txt");
                foreach (var aside in Directory.GetDirectories(ProgramFolder.Root).Except(before))
                    Directory.Delete(aside, true);
                // Sets the licence status again for the tests that follow.
                AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
            }
        }
    }
}
