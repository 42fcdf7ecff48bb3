using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using NamedPipeWrapper;
using telteZo.Core;
using Xunit;

namespace Tests.Sync
{
    /// <summary>
    /// One install for the sync tests: Program.xml beside the test assembly points the
    /// customization, temp and user folders into a temporary folder and sets the sync to a network
    /// share, a local folder standing for it. The program builds Windows paths, so the folders are
    /// written with '\' (MONO_IOMAP maps them back).
    /// </summary>
    public sealed class SyncFixture : IDisposable
    {
        public string Root => ProgramFolder.Root;
        public string Server => ProgramFolder.Server;
        public string Customization => ProgramFolder.Customization;

        /// <summary>
        /// A fresh marker of the last sync in the customization keeps the tray program from
        /// syncing by itself when it starts, so a test's own request starts the run.
        /// </summary>
        public const string LastSync = "lastSync";

        public SyncFixture()
        {
            ProgramFolder.Write("");

            // Paths keeps the first folder it read: a sync into another one would delete its files.
            if (Paths.Customization.TrimEnd('\\') != Windows(Customization))
            {
                throw new InvalidOperationException("The customization folder was read before: " + Paths.Customization);
            }
        }

        private static string Windows(string path) => ProgramFolder.Windows(path);

        /// <summary>
        /// Empties the server folder and the customization and lays out their entries: a relative
        /// path ending in '/' is a folder, any other a file holding its own name.
        /// </summary>
        public void Reset(string[] server, string[] customization)
        {
            foreach (var folder in new[] { Server, Customization })
            {
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
                Directory.CreateDirectory(folder);
            }

            Write(Server, server);
            Write(Customization, customization);
        }

        private static void Write(string folder, string[] entries)
        {
            foreach (var entry in entries)
            {
                var path = Path.Combine(folder, entry);
                Directory.CreateDirectory(entry.EndsWith("/") ? path : Path.GetDirectoryName(path));
                if (!entry.EndsWith("/"))
                {
                    File.WriteAllText(path, entry);
                }
            }
        }

        /// <summary>
        /// Starts the tray program (the exe beside the tests, so it reads the same Program.xml) and
        /// waits until its pipe answers.
        /// </summary>
        public Process StartTray()
        {
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "brivaNor.exe");
            var tray = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\"") { UseShellExecute = false });

            var probe = new NamedPipeClient<string>("brivaNor") { AutoReconnect = false };
            probe.Start();
            var connected = probe.WaitForConnection(30000);
            probe.Stop();
            if (!connected)
            {
                tray.Kill();
                throw new TimeoutException("The tray program did not open its pipe.");
            }
            return tray;
        }

        public void Dispose()
        {
        }
    }

    [CollectionDefinition("Sync")]
    public class SyncCollection : ICollectionFixture<SyncFixture>
    {
    }
}
