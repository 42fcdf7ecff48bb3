using Alphaleonis.Win32.Filesystem;
using talraNex;
using talraNex.NetworkShare;
using System;
using System.Xml;
using FileSystemWatcher = System.IO.FileSystemWatcher;

namespace telteZo.Modules.ElementWizard.TeamElements.Providers
{
    /// <summary>
    /// Provider for a library in a folder that another program keeps in sync: the files are used
    /// where they are, and the index is rebuilt when the folder changes.
    /// </summary>
    public class ThirdPartySyncProvider : Provider
    {
        private FileSystemWatcher watcher;

        private string RebuildFilePath
        {
            get { return Path.Combine(TeamElementsLocation.TeamElementsUserPath, "rebuild"); }
        }

        public ThirdPartySyncProvider(XmlElement xProvider, TeamElementsLocation teamElementsLocation)
            : base(xProvider, teamElementsLocation)
        {
            NoSync = true;
        }

        protected override Client GetClient()
        {
            return new NetworkShareClient(Location, 5000);
        }

        public override void StartLocationMonitoring()
        {
            // Any earlier watcher is dropped first, so calling this twice leaves a single watcher.
            StopLocationMonitoring();
            // A missing folder leaves no watcher, so changes are not flagged until monitoring
            // starts again.
            if (!Directory.Exists(Location))
                return;
            watcher = new FileSystemWatcher(Location) { IncludeSubdirectories = true };
            // Any change below the folder only writes the marker file. The rebuild is left to
            // whoever checks RebuildRequired.
            watcher.Created += (s, e) => CreateRebuildFile();
            watcher.Deleted += (s, e) => CreateRebuildFile();
            watcher.Renamed += (s, e) => CreateRebuildFile();
            watcher.Changed += (s, e) => CreateRebuildFile();
            watcher.EnableRaisingEvents = true;
        }

        public override void StopLocationMonitoring()
        {
            if (watcher != null)
            {
                watcher.Dispose();
                watcher = null;
            }
        }

        public override void CreateRebuildFile()
        {
            try
            {
                // The file's existence is the flag and its content stays empty. Failures are
                // logged, not thrown, since this also runs from watcher events.
                File.WriteAllText(RebuildFilePath, "");
            }
            catch (Exception ex)
            {
                TeamElementsLocation.Log(ex);
            }
        }

        public override void DeleteRebuildFile()
        {
            File.Delete(RebuildFilePath);
        }

        public override bool RebuildRequired()
        {
            return File.Exists(RebuildFilePath);
        }
    }
}
