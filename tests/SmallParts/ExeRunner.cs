using System;
using System.Diagnostics;
using System.IO;

namespace Tests.SmallParts
{
    /// <summary>Starts one of the program's exes under Mono with its own temp folder, as the add-in starts it.</summary>
    internal sealed class ExeRunner : IDisposable
    {
        /// <summary>
        /// Each runner gets a fresh folder, so files left by one run cannot satisfy another test's
        /// asserts.
        /// </summary>
        public readonly string Temp = Path.Combine(Path.GetTempPath(), "exe-" + Guid.NewGuid().ToString("N"));
        public readonly string Bin;

        public ExeRunner()
        {
            Bin = Path.Combine(Temp, "bin");
            Directory.CreateDirectory(Bin);
        }

        public Process Start(string exe, string arguments = "")
        {
            var info = new ProcessStartInfo("mono", $"\"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe)}\" {arguments}") { UseShellExecute = false };
            // Mono takes its temp path from TMPDIR, so the exe writes its files into this runner's
            // folder.
            info.EnvironmentVariables["TMPDIR"] = Temp + "/";
            return Process.Start(info);
        }

        public string ReadTemp(string name)
        {
            var path = Path.Combine(Temp, name);
            // Returns null when the exe wrote no such file, and tests assert on that.
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        public void Dispose()
        {
            // Deleting is best effort: a file still held open must not fail the test.
            try { Directory.Delete(Temp, true); } catch { }
        }
    }
}
