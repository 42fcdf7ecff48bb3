using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using telteZo.Core;
using telteZo.Modules.Backup;
using Tests.Start;
using Xunit;
using Message = telteZo.Forms.Message;

namespace Tests.Backup
{
    /// <summary>
    /// Automatic backups of the user folder: made from the dialog, and only the newest kept.
    /// </summary>
    [Collection("AddIn")]
    public class BackupTests
    {
        private readonly AddInHost host;

        public BackupTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        private static string MachineFolder => Path.Combine(ProgramFolder.Root, "Backup", Environment.MachineName + " [Windows]");

        [Fact]
        public void BackupNowFromTheDialogZipsTheUserFolder()
        {
            host.App.Presentations.Add();
            Settings.Write("backupTestSetting", "1");
            var before = Directory.Exists(MachineFolder) ? Directory.GetFiles(MachineFolder, "*.zip").Length : 0;
            AddInHost.WhenFormOpens<AutoBackupForm>(form =>
            {
                // Confirms the backup, then closes the dialog after its success message.
                var answers = new Timer { Interval = 50 };
                answers.Tick += (s, e) =>
                {
                    var message = System.Windows.Forms.Application.OpenForms.OfType<Message>().FirstOrDefault(m => m.Visible);
                    if (message == null)
                        return;
                    if (message.Controls.Find("YesButton", true).Single().Visible)
                    {
                        message.DialogResult = DialogResult.Yes;
                        return;
                    }
                    answers.Dispose();
                    message.DialogResult = DialogResult.OK;
                    form.BeginInvoke((Action)form.Close);
                };
                answers.Start();
                form.Controls.Find("CreateBackupButton", true).OfType<SimpleButton>().Single().PerformClick();
            });
            host.Click("telteZo.Backup.AutoBackup-1");
            var zips = Directory.GetFiles(MachineFolder, "*.zip");
            Assert.Equal(Math.Min(before + 1, 2), zips.Length);
            var newest = zips.OrderBy(File.GetLastWriteTimeUtc).Last();
            Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d-\d\d-\d\d\.zip$", Path.GetFileName(newest));
            using (var zip = ZipFile.OpenRead(newest))
            {
                using (var reader = new StreamReader(zip.GetEntry("User.xml").Open()))
                    Assert.Contains("backupTestSetting", reader.ReadToEnd());
            }
        }

        [Fact]
        public void OnlyTheNewestBackupsAreKept()
        {
            Directory.CreateDirectory(MachineFolder);
            foreach (var zip in Directory.GetFiles(MachineFolder))
                File.Delete(zip);
            for (int i = 0; i < 3; i++)
            {
                var old = Path.Combine(MachineFolder, "old" + i + ".zip");
                File.WriteAllText(old, "");
                File.SetLastWriteTimeUtc(old, DateTime.UtcNow.AddDays(-10 + i));
            }
            Assert.True(AutoBackup.Create());
            // Two by default: the new one and the newest of the old.
            var kept = Directory.GetFiles(MachineFolder, "*.zip").Select(Path.GetFileName).OrderBy(n => n).ToArray();
            Assert.Equal(2, kept.Length);
            Assert.Equal("old2.zip", kept[1]);
        }
    }
}
