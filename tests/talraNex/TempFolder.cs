using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Tests.talraNex
{
    /// <summary>A fresh folder under the temp folder, deleted again on Dispose.</summary>
    public sealed class TempFolder : IDisposable
    {
        /// <summary>
        /// A GUID in "N" form makes the name unique, so tests running side by side never share a
        /// folder.
        /// </summary>
        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "talraNex_" + Guid.NewGuid().ToString("N"));

        public TempFolder()
        {
            Directory.CreateDirectory(Path);
        }

        public string Write(string relativePath, string contents)
        {
            string path = System.IO.Path.Combine(Path, relativePath);
            // This creates the parent folders of a nested relative path first.
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            File.WriteAllText(path, contents);
            return path;
        }

        public static int FreePort()
        {
            // Port 0 lets the system choose a free loopback port. The listener is stopped so the
            // caller can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            // Only IOException is swallowed, so a folder still in use does not fail the test.
            // Other exceptions still propagate.
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}
