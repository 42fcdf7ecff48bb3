using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace Tests.SmallParts
{
    /// <summary>
    /// The updater runs the MSI named in %TEMP%/zallaLor.txt once PowerPoint has exited: the stand-in msiexec
    /// (stubs/Windows, on the path from run-tests.sh) records its arguments in %TEMP%/msiexec.txt.
    /// </summary>
    public class ZallaLorTests
    {
        private static string RunUpdater(ExeRunner runner, string settings)
        {
            // Passing null writes no settings file, which covers the missing case.
            if (settings != null) File.WriteAllText(Path.Combine(runner.Temp, "zallaLor.txt"), settings);
            var process = runner.Start("zallaLor.exe");
            Assert.True(process.WaitForExit(30000));
            return runner.ReadTemp("zallaLor_error_log.txt");
        }

        [Fact]
        public void MissingOrInvalidSettingsAreLoggedAndNothingIsInstalled()
        {
            using (var runner = new ExeRunner())
            {
                Assert.Contains("Settings file missing", RunUpdater(runner, null));
                // A name that is not an .msi is refused, and so is an .msi name containing a
                // quote.
                Assert.Contains("Settings file invalid (setup.exe)", RunUpdater(runner, "setup.exe"));
                Assert.Contains("Settings file invalid (a\"b.msi)", RunUpdater(runner, "a\"b.msi"));
                // None of the refused settings may start an install.
                Assert.Null(runner.ReadTemp("msiexec.txt"));
            }
        }

        [Fact]
        public void InstallStartsOnlyAfterPowerPointHasExited()
        {
            using (var runner = new ExeRunner())
            {
                var msi = Path.Combine(runner.Temp, "update 1.msi");
                File.WriteAllText(Path.Combine(runner.Temp, "zallaLor.txt"), msi);
                var powerPoint = Path.Combine(runner.Bin, "POWERPNT");
                // A copy of sleep named POWERPNT runs for 60 seconds, and the updater waits on
                // that process.
                File.Copy("/bin/sleep", powerPoint);
                Process.Start("chmod", $"+x \"{powerPoint}\"").WaitForExit();
                var host = Process.Start(powerPoint, "60");

                var updater = runner.Start("zallaLor.exe");
                // After three seconds, with the process still running, the updater must still be
                // waiting and must not have installed anything.
                Thread.Sleep(3000);
                Assert.False(updater.HasExited);
                Assert.Null(runner.ReadTemp("msiexec.txt"));

                host.Kill();
                Assert.True(updater.WaitForExit(30000));
                // The install record may appear after the updater exits, so the test polls 50
                // times at 100 ms, up to 5 seconds.
                for (int i = 0; i < 50 && runner.ReadTemp("msiexec.txt") == null; i++) Thread.Sleep(100);
                Assert.Equal("/i " + msi + "\n", runner.ReadTemp("msiexec.txt"));
                Assert.Null(runner.ReadTemp("zallaLor_error_log.txt"));
            }
        }
    }
}
