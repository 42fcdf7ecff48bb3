using System;
using System.IO;
using System.Linq;
using System.Threading;
using brivaNor.Exceptions;
using telteZo.Core;
using Xunit;

namespace Tests.Sync
{
    /// <summary>brivaNor's sync from the server folder into the customization folder.</summary>
    [Collection("Sync")]
    public class SyncTests
    {
        private readonly SyncFixture fixture;

        public SyncTests(SyncFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Paths relative to the customization folder with '/' separators, sorted ordinally, so the
        /// expected arrays match on any platform.
        /// </summary>
        private string[] Customization() => Directory.GetFileSystemEntries(fixture.Customization, "*", SearchOption.AllDirectories)
            .Select(p => p.Substring(fixture.Customization.Length + 1).Replace('\\', '/')).OrderBy(p => p, StringComparer.Ordinal).ToArray();

        private static brivaNor.SyncStatistics Sync(bool adminMode = false) => new brivaNor.Sync(CancellationToken.None, adminMode).Start();

        [Fact]
        public void InstallsTheServerFilesAndRemovesTheObsoleteOnes()
        {
            // Server files first, then the customization. A trailing "/" makes a folder.
            fixture.Reset(new[] { "Styles.xml", "Icons/logo.png", "SyncSettings.xml" }, new[] { "Styles.xml", "old.xml", "Old/" });
            // Back-dated so it differs from the server copy and is installed again.
            File.SetLastWriteTimeUtc(Path.Combine(fixture.Customization, "Styles.xml"), DateTime.UtcNow.AddDays(-3));

            var result = Sync();

            // SyncSettings.xml stays on the server and is not installed.
            Assert.Equal(new[] { "Icons", "Icons/logo.png", "Styles.xml" }, Customization());
            Assert.Equal("Styles.xml", File.ReadAllText(Path.Combine(fixture.Customization, "Styles.xml")));
            // Files: Styles.xml and logo.png to update, old.xml to delete. Folders: Icons to
            // create, Old to delete. Changes: 2 + 1 + 1 + 1 = 5.
            Assert.Equal((2, 1, 1, 1), (result.FilesToUpdateCount, result.FilesToDeleteCount, result.FoldersToCreateCount, result.FoldersToDeleteCount));
            Assert.Equal(5, result.Changes);
        }

        [Fact]
        public void UnchangedFilesAreNotInstalledAgain()
        {
            fixture.Reset(new[] { "Styles.xml", "Icons/logo.png" }, new string[0]);
            Sync();

            var result = Sync();

            Assert.Equal(0, result.Changes);
            Assert.Equal(0, result.FilesToUpdateCount);
        }

        [Theory]
        [InlineData("lock.txt", "", typeof(SyncLockedException))]
        [InlineData("SyncSettings.xml", "<rendavo><sync available=\"0\"/></rendavo>", typeof(SyncNotAvailableException))]
        [InlineData("SyncSettings.xml", "<rendavo><sync syncBelowProgramVersion=\"{0}\"/></rendavo>", typeof(VersionTooNewException))]
        [InlineData("SyncSettings.xml", "<rendavo><sync syncStartingWithProgramVersion=\"{1}\"/></rendavo>", typeof(VersionTooOldException))]
        public void RefusesAndLeavesTheCustomizationAsItIs(string file, string content, Type exception)
        {
            fixture.Reset(new[] { "Styles.xml", "new.xml" }, new[] { "old.xml" });
            var version = new Version(LicenseManager.ProductVersion);
            // {0} is the program's version and {1} the next major, for example 3.2.1 gives 4.0. A
            // limit "below" the current version refuses it as too new, and a start at the next
            // major refuses it as too old.
            File.WriteAllText(Path.Combine(fixture.Server, file), string.Format(content, version, new Version(version.Major + 1, 0)));

            Assert.Throws(exception, () => Sync());
            // Each refusal comes before anything is installed or deleted.
            Assert.Equal(new[] { "old.xml" }, Customization());
        }

        [Fact]
        public void StopsWhenCancelled()
        {
            fixture.Reset(new[] { "Styles.xml" }, new[] { "old.xml" });

            // The token is cancelled before the sync starts.
            Assert.Throws<SyncCancelledException>(() => new brivaNor.Sync(new CancellationToken(true), false).Start());
            Assert.Equal(new[] { "old.xml" }, Customization());
        }

        [Fact]
        public void AdminModeSyncsPastTheLockWithoutInstallingIt()
        {
            fixture.Reset(new[] { "Styles.xml", "lock.txt", "SyncSettings.xml" }, new string[0]);

            Sync(adminMode: true);

            // Neither the lock nor the sync settings end up in the customization.
            Assert.Equal(new[] { "Styles.xml" }, Customization());
        }

        [Fact]
        public void AServerWithoutStylesDeletesNothing()
        {
            fixture.Reset(new[] { "Other.xml" }, new[] { "Styles.xml" });

            // Throws checks the exact type, so this is a plain Exception. Without Styles.xml on
            // the server nothing is deleted.
            Assert.Throws<Exception>(() => Sync());
            Assert.Equal(new[] { "Styles.xml" }, Customization());
        }
    }
}
