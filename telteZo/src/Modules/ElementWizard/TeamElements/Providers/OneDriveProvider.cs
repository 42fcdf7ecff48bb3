/*
 * Extends third-party sync handling for Team Elements folders kept in OneDrive. When the location
 * finishes syncing, the folder and everything below it are marked pinned so OneDrive keeps them
 * downloaded. If the provider XML has an odopen attribute and a user email is known, Initialize
 * launches an odopen URL to start syncing instead of the normal initialisation, until the path is
 * a OneDrive folder. File availability is judged from the RecallOnDataAccess attribute, so
 * cloud-only files count as unavailable.
 */
using Alphaleonis.Win32.Filesystem;
using talraNex.Authenticators;
using telteZo.Core;
using telteZo.Helpers;
using System;
using System.Diagnostics;
using FileAttributes = System.IO.FileAttributes;
using SearchOption = System.IO.SearchOption;
using System.Xml;

namespace telteZo.Modules.ElementWizard.TeamElements.Providers
{
    public class OneDriveProvider : ThirdPartySyncProvider
    {
        /// <summary>
        /// Extra file attribute flags beyond the named FileAttributes values; they are combined and
        /// removed by bit masks below.
        /// </summary>
        private const FileAttributes Pinned = (FileAttributes)0x80000;
        private const FileAttributes Unpinned = (FileAttributes)0x100000;
        private const FileAttributes RecallOnDataAccess = (FileAttributes)0x400000;

        public string ODOpen { get; private set; }

        public OneDriveProvider(XmlElement xProvider, TeamElementsLocation teamElementsLocation)
            : base(xProvider, teamElementsLocation)
        {
            // Pinning runs on every sync completion for the lifetime of this provider.
            teamElementsLocation.SyncComplete += TeamElementsLocation_SyncComplete;
            string odOpen = GetAttribute("odopen");
            if (!string.IsNullOrWhiteSpace(odOpen))
            {
                // The email comes from the license manager when useMicrosoft365 is true, otherwise
                // from the signed-in user's UPN.
                string email = FileHelpers.ParseBool(GetAttribute("useMicrosoft365"), false) ?
                    LicenseManager.Microsoft365 :
                    Authenticator.GetCurrentUPN();
                if (!string.IsNullOrWhiteSpace(email))
                {
                    ODOpen = "odopen://sync?userEmail=" + WebHelpers.UrlEncode(email) + "&" + odOpen;
                }
            }
        }

        private void TeamElementsLocation_SyncComplete(object sender, EventArgs e)
        {
            if (OneDriveHelpers.IsOneDriveFolder(TeamElementsLocation.TeamElementsPath))
            {
                try
                {
                    var di = new DirectoryInfo(TeamElementsLocation.TeamElementsPath);
                    UpdateOneDriveFileAttributes(di, true);
                    // Any exception aborts the rest of the walk; the entries not yet reached keep
                    // their old attributes.
                    foreach (var fsi in di.EnumerateFileSystemInfos("*", SearchOption.AllDirectories))
                    {
                        UpdateOneDriveFileAttributes(fsi, true);
                    }
                }
                catch (Exception ex)
                {
                    TeamElementsLocation.Log(ex);
                }
            }
        }

        public void UpdateOneDriveFileAttributes(FileSystemInfo info, bool pin)
        {
            try
            {
                // Hidden and system entries are left untouched. Offline is cleared in both modes.
                if (!info.Attributes.HasFlag(FileAttributes.Hidden) &&
                    !info.Attributes.HasFlag(FileAttributes.System))
                {
                    // Remove unwanted attributes
                    FileAttributes newAttributes = info.Attributes & ~FileAttributes.Offline;
                    if (pin)
                    {
                        // Set attributes for downloaded and pinned files
                        newAttributes |= Pinned;
                        newAttributes &= ~Unpinned;
                        newAttributes &= ~RecallOnDataAccess;
                    }
                    else
                    {
                        // Reset attributes for cloud-only files
                        newAttributes &= ~Pinned;
                        newAttributes |= Unpinned;
                        newAttributes |= RecallOnDataAccess;
                    }
                    // Writes only when a flag actually changed, avoiding needless attribute
                    // writes.
                    if (info.Attributes != newAttributes)
                    {
                        info.Attributes = newAttributes;
                    }
                }
            }
            catch (Exception ex)
            {
                TeamElementsLocation.Log(ex);
            }
        }

        public override void Initialize()
        {
            try
            {
                bool oneDrive = OneDriveHelpers.IsOneDriveFolder(TeamElementsLocation.TeamElementsPath);
                // Once the path is a OneDrive folder, the odopen launch is skipped and the base
                // initialisation runs.
                if (ODOpen != null && !oneDrive)
                {
                    Process.Start(ODOpen);
                }
                else
                {
                    base.Initialize();
                }
            }
            catch (Exception ex)
            {
                TeamElementsLocation.Log(ex);
            }
        }

        public override bool IsFileAvailable(string path)
        {
            try
            {
                // File exists and is included in Team Elements OneDrive sync
                var fi = new FileInfo(path);
                // A file that would be fetched from the cloud on access is reported unavailable;
                // errors also yield false.
                return fi.Exists && !fi.Attributes.HasFlag(RecallOnDataAccess);
            }
            catch (Exception ex)
            {
                TeamElementsLocation.Log(ex);
                return false;
            }
        }
    }
}
