using System;
using System.IO;
using System.Linq;
using telteZo.Core;
using telteZo.Modules.Backup;
using Tests.Start;
using Xunit;

namespace Tests.Backup
{
    /// <summary>
    /// Automatic backups of the user folder: only the newest are kept.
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

        private static string MachineFolder => Path.Combine(ProgramFolder.Root, "Backup", Environment.MachineName + " [Windows]");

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
