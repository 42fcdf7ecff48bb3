/*
 * Mirrors a server-side customization tree into the local customization folder. Start drives one
 * run: it checks for a lock file and version limits, then Check lists local and server folders and
 * files and builds four work sets (folders to delete or create, files to delete or update). The
 * files to update are downloaded into a temp folder first and only then copied into place, after
 * which the temp folder, obsolete files and obsolete folders are removed. All methods share the
 * dictionaries filled by Check, so they only work after Check has run in the same instance.
 * Progress is reported through SyncProgressChanged, and cancellation is checked between steps.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using talraNex;
using talraNex.Helpers;
using talraNex.SharePoint;
using telteZo;
using Helpers = telteZo.Helpers;
using Core = telteZo.Core;
using brivaNor.Exceptions;
using Alphaleonis.Win32.Filesystem;

namespace brivaNor
{
    public partial class Sync
    {
        /// <summary>
        /// Name of a marker file that is skipped when listing local files at any depth and excluded
        /// from the server file set.
        /// </summary>
        public const string LAST_SYNC_FILE = "lastSync";
        /// <summary>
        /// While this file exists at the server root, sync is refused unless adminMode is set.
        /// </summary>
        public const string LOCK_FILE = "lock.txt";
        public const string SYNC_SETTINGS_FILE = "SyncSettings.xml";

        /// <summary>
        /// All work dictionaries are keyed by path relative to the root, compared
        /// case-insensitively, so "A\b.xml" and "a\B.XML" count as the same entry.
        /// </summary>
        Dictionary<string, Item> localFolders;
        Dictionary<string, Item> localFiles;
        /// <summary>
        /// The four dictionaries below "local" and "server" are computed by Check and then consumed
        /// by the download, install and delete steps.
        /// </summary>
        Dictionary<string, Item> foldersToDelete;
        Dictionary<string, Item> filesToDelete;
        List<Item> serverItems;
        Dictionary<string, Item> serverFolders;
        Dictionary<string, Item> serverFiles;
        Dictionary<string, Item> foldersToCreate;
        Dictionary<string, Item> filesToUpdate;

        string tempPath;
        string localPath;
        string productVersion;

        readonly CancellationToken token;

        bool adminMode;
        /// <summary>
        /// Sum of the sizes of filesToUpdate; the denominator for byte progress.
        /// </summary>
        long totalBytes;

        public event EventHandler<SyncProgressChangedEventArgs> SyncProgressChanged;

        /// <summary>
        /// Static, so one client and one retry handler are shared by every Sync instance.
        /// </summary>
        static Client client;
        public static Client Client
        {
            get
            {
                // Fetched lazily on first access; if the manager returns null, the next access
                // tries again.
                if (client == null)
                {
                    client = telteZo.Sync.SyncManager.Client;

                    // The retry handler is attached only once, when the client is first cached, so
                    // events are not logged twice.
                    if (client is SharePointClient spc)
                    {
                        spc.RestClient.IncrementalRetry += (s, e) =>
                        {
                            Utilities.Log($"Incremental retry attempt {e.Attempt} after {e.RetryAfter} seconds.");
                            telteZo.Helpers.StatusHelpers.SendInfo("Sync", "Retry", $"{e.Attempt},{e.RetryAfter}");
                        };
                    }
                }

                return client;
            }
        }

        public Sync(CancellationToken token, bool adminMode)
        {
            this.tempPath = Path.Combine(Core.Paths.Temp, nameof(brivaNor));
            // The trailing backslash is trimmed so that removing localPath from a full path leaves
            // a single leading separator, which Check then trims.
            this.localPath = Core.Paths.Customization.TrimEnd('\\');
            this.productVersion = Core.LicenseManager.ProductVersion;

            this.token = token;
            this.adminMode = adminMode;
        }

        /// <summary>
        /// Builds the work sets by comparing the local tree with the server listing. Throws if the
        /// server holds the lock file (outside admin mode) or lacks Styles.xml.
        /// </summary>
        public void Check()
        {
            // This should be the sole non-cancellable operation for this method because it's required for subsequent checks.
            Directory.CreateDirectory(localPath);

            localFolders = new Dictionary<string, Item>(StringComparer.OrdinalIgnoreCase);
            localFiles = new Dictionary<string, Item>(StringComparer.OrdinalIgnoreCase);

            DirectoryInfo di = new DirectoryInfo(localPath);

            foreach (DirectoryInfo folder in di.EnumerateDirectories("*", System.IO.SearchOption.AllDirectories))
            {
                CheckCancellationRequested();
                // For localPath "C:\X" and folder "C:\X\a\b" this gives "a\b".
                string relativePath = folder.FullName.Replace(localPath, "").TrimStart('\\');
                localFolders.Add(relativePath, new Item(Client, null, relativePath));
            }
            foreach (FileInfo subFile in di.EnumerateFiles("*", System.IO.SearchOption.AllDirectories))
            {
                CheckCancellationRequested();
                string relativePath = subFile.FullName.Replace(localPath, "").TrimStart('\\');

                // Matched by file name only, so a lastSync file in any subfolder is also left out.
                if (!subFile.Name.Equals(LAST_SYNC_FILE, StringComparison.OrdinalIgnoreCase))
                {
                    localFiles.Add(relativePath, new Item(Client, null, relativePath, subFile.Length, subFile.LastWriteTimeUtc));
                }
            }

            // Recursive listing from the server root; its result feeds both the lock check and the
            // comparison below.
            serverItems = Client.GetItems("", true);

            serverFolders = serverItems.Where(i => i.ItemType == ItemType.Folder).ToDictionary(i => i.RelativePath, i => i, StringComparer.OrdinalIgnoreCase);
            serverFiles = serverItems.Where(i => i.ItemType == ItemType.File).ToDictionary(i => i.RelativePath, i => i, StringComparer.OrdinalIgnoreCase);

            // Keys are relative paths, so only a lock file at the server root counts.
            if (!adminMode && serverFiles.Any(sf => sf.Key.Equals(LOCK_FILE, StringComparison.OrdinalIgnoreCase)))
            {
                throw new SyncLockedException();
            }

            // Files used only for managing the customization are never synchronized.
            serverFiles = serverFiles.Where(sf => !sf.Key.Equals(LOCK_FILE, StringComparison.OrdinalIgnoreCase) &&
                !sf.Key.Equals(LAST_SYNC_FILE, StringComparison.OrdinalIgnoreCase) &&
                !sf.Key.Equals(SYNC_SETTINGS_FILE, StringComparison.OrdinalIgnoreCase) &&
                !sf.Key.StartsWith("write_check_", StringComparison.OrdinalIgnoreCase)).ToDictionary(sf => sf.Key, sf => sf.Value, StringComparer.OrdinalIgnoreCase);

            // Acts as a sanity check that the listing really is a customization root before any
            // local file is deleted.
            if (!serverFiles.Any(sf => sf.Key.Equals("Styles.xml", StringComparison.OrdinalIgnoreCase)))
            {
                throw new Exception("Styles.xml was not found on server.");
            }

            // Anything present locally but not on the server is deleted later; anything on the
            // server but missing locally is created or downloaded.
            foldersToDelete = localFolders.Where(kvp => !serverFolders.ContainsKey(kvp.Key)).ToDictionary(kvp => kvp.Key, kvp => kvp.Value, StringComparer.OrdinalIgnoreCase);
            filesToDelete = localFiles.Where(kvp => !serverFiles.ContainsKey(kvp.Key)).ToDictionary(kvp => kvp.Key, kvp => kvp.Value, StringComparer.OrdinalIgnoreCase);
            foldersToCreate = serverFolders.Where(kvp => !localFolders.ContainsKey(kvp.Key)).ToDictionary(kvp => kvp.Key, kvp => kvp.Value, StringComparer.OrdinalIgnoreCase);
            filesToUpdate = serverFiles.Where(kvp =>
            {
                if (!localFiles.ContainsKey(kvp.Key))
                {
                    return true;
                }
                else
                {
                    // Example: local 10:00:00 and server 11:00:01 give 3601 s; 3601 % 1800 = 1, so
                    // no update. A 600 s gap gives 600, inside (2, 1798), so the file is updated.
                    // Any gap above 86400 s always updates.
                    double timeDiff = Math.Abs((kvp.Value.TimeLastModifiedUtc - localFiles[kvp.Key].TimeLastModifiedUtc).TotalSeconds);

                    // Differences of at most a day that are within 2 seconds of a multiple of 30 minutes
                    // are taken as time zone or daylight saving shifts and do not cause an update.
                    return timeDiff > 24 * 60 * 60 || (timeDiff % 1800 > 2 && timeDiff % 1800 < 1798);
                }
            }).ToDictionary(kvp => kvp.Key, kvp => kvp.Value, StringComparer.OrdinalIgnoreCase);

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Check complete");
            LogCheckResults(sb, "Folders to be deleted:", foldersToDelete);
            LogCheckResults(sb, "Folders to be created:", foldersToCreate);
            LogCheckResults(sb, "Files to be deleted:", filesToDelete);
            LogCheckResults(sb, "Files to be updated:", filesToUpdate);
            Utilities.Log(sb.ToString());

            // Computed last so the progress total matches exactly the files DownloadFiles will
            // walk.
            totalBytes = filesToUpdate.Sum(kvp => kvp.Value.Size);
        }

        /// <summary>
        /// Appends one line per item: folders by path, files with local and server times when a
        /// local copy exists, otherwise the server time alone. Empty sets add nothing, not even the
        /// heading.
        /// </summary>
        void LogCheckResults(StringBuilder sb, string heading, Dictionary<string, Item> items)
        {
            if (items.Count == 0)
            {
                return;
            }

            sb.AppendLine(heading);
            foreach (var item in items)
            {
                if (item.Value.ItemType == ItemType.Folder)
                {
                    sb.AppendLine($"{item.Key}");
                }
                else if (localFiles.Any(lf => lf.Key.Equals(item.Key, StringComparison.OrdinalIgnoreCase)))
                {
                    sb.AppendLine($"{item.Key}: {localFiles[item.Key].TimeLastModifiedUtc} => {item.Value.TimeLastModifiedUtc}"); // (local) => server
                }
                else
                {
                    sb.AppendLine($"{item.Key}: {item.Value.TimeLastModifiedUtc}");
                }
            }
        }

        /// <summary>
        /// A successful read of the lock file means locked. Other failures, such as the file not
        /// existing, are swallowed so sync goes on; SyncException is rethrown.
        /// </summary>
        void CheckLock()
        {
            CheckCancellationRequested();

            try
            {
                if (ReadFile(LOCK_FILE) != null)
                {
                    throw new SyncLockedException();
                }
            }
            catch (SyncException)
            {
                throw;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the optional sync settings from the server and refuses sync when the sync element
        /// has available="0" or the program version is outside the configured range.
        /// </summary>
        void CheckVersion()
        {
            CheckCancellationRequested();

            try
            {
                string syncSettingsContents = ReadFile(SYNC_SETTINGS_FILE);
                if (syncSettingsContents != null)
                {
                    Helpers.SafeXmlDocument syncSettings = new Helpers.SafeXmlDocument();
                    syncSettings.LoadXml(syncSettingsContents);

                    if (syncSettings.SelectSingleNode("/rendavo/sync") is XmlElement syncElement)
                    {
                        if (syncElement.GetAttribute("available") == "0")
                        {
                            throw new SyncNotAvailableException();
                        }

                        string before = syncElement.GetAttribute("syncBelowProgramVersion");
                        string from = syncElement.GetAttribute("syncStartingWithProgramVersion");

                        // Throws when productVersion cannot be parsed; that lands in the silent
                        // catch below, so the version limits are then skipped.
                        Version currentVersion = new Version(productVersion);

                        if (!string.IsNullOrWhiteSpace(before))
                        {
                            Version beforeVersion = new Version(before);

                            // The upper bound is exclusive: with syncBelowProgramVersion "5.0",
                            // version 5.0 and 5.0.1 are rejected and 4.9 passes.
                            if (currentVersion >= beforeVersion)
                            {
                                throw new VersionTooNewException(currentVersion, beforeVersion);
                            }
                        }

                        if (!string.IsNullOrWhiteSpace(from))
                        {
                            Version fromVersion = new Version(from);

                            // The lower bound is inclusive: with syncStartingWithProgramVersion
                            // "4.2", 4.2 passes and 4.1 is rejected.
                            if (currentVersion < fromVersion)
                            {
                                throw new VersionTooOldException(currentVersion, fromVersion);
                            }
                        }
                    }
                }
            }
            catch (SyncException)
            {
                throw;
            }
            catch
            {
                // Can safely ignore if requested file doesn't exist or sync settings are malformed
            }
        }

        /// <summary>
        /// Returns the server file's contents as text; CheckLock and CheckVersion rely on a
        /// non-null result to mean the file exists.
        /// </summary>
        string ReadFile(string path)
        {
            CheckCancellationRequested();
            return Client.DownloadString(path);
        }

        /// <summary>
        /// Downloads each file to update into the temp tree, mirroring its relative path, and
        /// reports byte progress after each one.
        /// </summary>
        void DownloadFiles()
        {
            long bytesReceived = 0;

            foreach (var kvp in filesToUpdate)
            {
                CheckCancellationRequested();

                Item item = kvp.Value;
                // Added before the download, so the progress event reports bytes including the
                // current file.
                bytesReceived += item.Size;

                string relPath = kvp.Key;
                string fullPath = Path.Combine(tempPath, relPath);

                System.IO.FileInfo fileInfo = new System.IO.FileInfo(fullPath);
                // A temp copy within 2 seconds of the server time is reused; Start clears the temp
                // folder first, so this mostly matters if that deletion failed.
                if (!fileInfo.Exists || Math.Abs((fileInfo.LastWriteTimeUtc - item.TimeLastModifiedUtc).TotalSeconds) > 2)
                {
                    Client.DownloadFile(relPath, fullPath, true, true, true);
                    Utilities.Log($"{relPath} downloaded");
                }

                OnSyncProgressChanged(bytesReceived, totalBytes, item);
            }
        }

        /// <summary>
        /// Runs one full sync and returns counts and per-phase timings. Installing happens only
        /// after every download finished, so a failed download leaves the local folder untouched;
        /// changes counts folders created, files installed and items deleted.
        /// </summary>
        public SyncStatistics Start()
        {
            int changes = 0;

            Stopwatch sw1 = new Stopwatch();
            sw1.Start();

            // Admins bypass the lock here just as Check lets them bypass the lock file.
            if (!adminMode)
            {
                OnSyncProgressChanged(SyncStage.CheckLock);
                CheckLock();
            }

            OnSyncProgressChanged(SyncStage.CheckVersion);
            CheckVersion();
            OnSyncProgressChanged(SyncStage.Check);
            Check();

            sw1.Stop();

            Stopwatch sw2 = new Stopwatch();
            sw2.Start();

            OnSyncProgressChanged(SyncStage.CreateTempFolders);
            // Cleared first so leftovers from an earlier run are not mistaken for fresh downloads.
            DeleteTempPath();
            // The return value is ignored here; only creating folders under localPath counts as a
            // change.
            CreateFolders(tempPath);
            OnSyncProgressChanged(SyncStage.DownloadFiles);
            DownloadFiles();

            sw2.Stop();

            Stopwatch sw3 = new Stopwatch();
            sw3.Start();

            OnSyncProgressChanged(SyncStage.CreateLocalFolders);
            changes += CreateFolders(localPath);
            OnSyncProgressChanged(SyncStage.InstallFiles);
            changes += InstallFiles();

            sw3.Stop();

            Stopwatch sw4 = new Stopwatch();
            sw4.Start();

            OnSyncProgressChanged(SyncStage.DeleteTempPath);
            // Removed before deleting obsolete local items; the install step has already copied
            // everything out of it.
            DeleteTempPath();
            OnSyncProgressChanged(SyncStage.DeleteObsoleteFiles);
            changes += DeleteObsoleteFiles();
            OnSyncProgressChanged(SyncStage.DeleteObsoleteFolders);
            changes += DeleteObsoleteFolders();

            sw4.Stop();

            return new SyncStatistics
            {
                Changes = changes,
                FilesToUpdateCount = filesToUpdate.Count,
                FilesToDeleteCount = filesToDelete.Count,
                FoldersToCreateCount = foldersToCreate.Count,
                FoldersToDeleteCount = foldersToDelete.Count,
                Size = totalBytes,
                CheckDuration = sw1.Elapsed.TotalSeconds,
                DownloadDuration = sw2.Elapsed.TotalSeconds,
                InstallDuration = sw3.Elapsed.TotalSeconds,
                CleanupDuration = sw4.Elapsed.TotalSeconds
            };
        }

        /// <summary>
        /// Converts a cancellation request into SyncCancelledException, which unwinds whatever step
        /// is running; steps already finished are not rolled back.
        /// </summary>
        protected void CheckCancellationRequested()
        {
            if (token.IsCancellationRequested)
            {
                throw new SyncCancelledException();
            }
        }

        /// <summary>
        /// Creates the root and every folder in foldersToCreate under it, counting each one whether
        /// or not it already existed.
        /// </summary>
        int CreateFolders(string path)
        {
            int changes = 0;

            Directory.CreateDirectory(path);

            foreach (string key in foldersToCreate.Keys)
            {
                Directory.CreateDirectory(Path.Combine(path, key));
                changes++;
            }

            return changes;
        }

        /// <summary>
        /// Deletes each obsolete folder recursively and logs other errors instead of throwing. When
        /// a parent is removed first, its nested entries are then missing and are skipped without
        /// being counted.
        /// </summary>
        int DeleteObsoleteFolders()
        {
            int i = 0;

            foreach (Item item in foldersToDelete.Values)
            {
                try
                {
                    DirectoryInfo di = new DirectoryInfo(Path.Combine(localPath, item.RelativePath));
                    if (di != null && di.Exists)
                    {
                        di.Delete(true);
                        i++;
                    }
                }
                catch (System.IO.DirectoryNotFoundException)
                { }
                catch (Exception ex)
                {
                    Utilities.Log(ex);
                }
            }

            return i;
        }

        /// <summary>
        /// Before deleting obsolete files, repeatedly lists the processes holding them and asks the
        /// user to close them; Cancel stops waiting and deletion is attempted anyway.
        /// </summary>
        int DeleteObsoleteFiles()
        {
            int i = 0;

            List<string> lockers;

            do
            {
                lockers = new List<string>();

                foreach (Item item in filesToDelete.Values)
                {
                    FileInfo fileInfo = new FileInfo(Path.Combine(localPath, item.RelativePath));
                    // Names starting with "~$" are left out of the lock search but are still
                    // deleted in the loop below.
                    if (fileInfo != null && fileInfo.Exists && !fileInfo.Name.StartsWith("~$"))
                    {
                        try
                        {
                            // A failed lock lookup is only logged, so that file adds no lockers
                            // and does not keep the prompt open.
                            lockers.AddRange(Helpers.LockHelpers.FindLockers(fileInfo.FullName));
                        }
                        catch (Exception ex)
                        {
                            Utilities.Log(ex);
                        }
                    }
                }

            } while (lockers.Count > 0 && System.Windows.Forms.MessageBox.Show(Utilities.GetResourceString("CloseApplications") + Environment.NewLine + string.Join(Environment.NewLine, lockers), "Contoso Sync", System.Windows.Forms.MessageBoxButtons.RetryCancel, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.DefaultDesktopOnly) == System.Windows.Forms.DialogResult.Retry);

            // Per-file failures are logged and skipped, so one locked file does not stop the rest;
            // i counts only successful deletes.
            foreach (Item item in filesToDelete.Values)
            {
                FileInfo fileInfo = new FileInfo(Path.Combine(localPath, item.RelativePath));
                if (fileInfo != null && fileInfo.Exists)
                {
                    try
                    {
                        fileInfo.Delete();
                        i++;
                    }
                    catch (Exception ex)
                    {
                        Utilities.Log(fileInfo.FullName, ex);
                    }
                }
            }

            return i;
        }

        /// <summary>
        /// Copies downloaded files from the temp tree into the local tree, with several fallbacks
        /// for files that fail on the first try. Returns how many files were installed.
        /// </summary>
        protected int InstallFiles()
        {
            int i = 0;
            List<string> pendingFiles = new List<string>();

            foreach (string file in filesToUpdate.Keys)
            {
                try
                {
                    // Overwrites the existing local file; any failure, typically because the
                    // target is in use, moves the file to the pending list.
                    File.Copy(Path.Combine(tempPath, file), Path.Combine(localPath, file), true);
                    Utilities.Log($"{file} installed");
                    i++;
                }
                catch (Exception ex)
                {
                    pendingFiles.Add(file);
                    Utilities.Log(file, ex);
                }
            }

            // Pending .ppam files are taken out of the pending list and handed to TryInstallAddIn
            // instead, so one that fails there is not retried by the copy loops below.
            List<string> ppamsToInstall = pendingFiles.Where(f => f.EndsWith(".ppam", StringComparison.OrdinalIgnoreCase)).ToList();
            if (ppamsToInstall.Count > 0)
            {
                using (new Helpers.AutomationSecurityWrapper())
                {
                    foreach (string file in ppamsToInstall)
                    {
                        pendingFiles.Remove(file);

                        if (TryInstallAddIn(Path.Combine(tempPath, file), Path.Combine(localPath, file)))
                        {
                            i++;
                        }
                    }
                }
            }

            List<string> lockers;

            // Checks both the temp source and the local target for locks and asks the user to
            // close the holders until none remain or the user chooses Cancel.
            do
            {
                lockers = new List<string>();

                foreach (string file in pendingFiles)
                {
                    try
                    {
                        lockers.AddRange(Helpers.LockHelpers.FindLockers(Path.Combine(tempPath, file)));
                    }
                    catch (Exception ex)
                    {
                        Utilities.Log(ex);
                    }

                    try
                    {
                        lockers.AddRange(Helpers.LockHelpers.FindLockers(Path.Combine(localPath, file)));
                    }
                    catch (Exception ex)
                    {
                        Utilities.Log(ex);
                    }
                }

            } while (lockers.Count > 0 && System.Windows.Forms.MessageBox.Show(Utilities.GetResourceString("CloseApplications") + Environment.NewLine + string.Join(Environment.NewLine, lockers), "Contoso Sync", System.Windows.Forms.MessageBoxButtons.RetryCancel, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.DefaultDesktopOnly) == System.Windows.Forms.DialogResult.Retry);

            do
            {
                // Walks backwards so RemoveAt(j) does not shift the items still to be visited.
                for (int j = pendingFiles.Count - 1; j >= 0; j--)
                {
                    string file = pendingFiles[j];
                    try
                    {
                        File.Copy(Path.Combine(tempPath, file), Path.Combine(localPath, file), true);
                        Utilities.Log($"{file} installed");
                        i++;
                        pendingFiles.RemoveAt(j);
                    }
                    catch (Exception ex)
                    {
                        Utilities.Log(file, ex);
                    }
                }
            } while (pendingFiles.Count > 0 && System.Windows.Forms.MessageBox.Show(string.Format(Utilities.GetResourceString("PendingFiles"), pendingFiles.Count), "Contoso Sync", System.Windows.Forms.MessageBoxButtons.RetryCancel, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.DefaultDesktopOnly) == System.Windows.Forms.DialogResult.Retry);

            return i;
        }

        /// <summary>
        /// Recursive delete of the temp folder; any failure, including the folder not existing, is
        /// ignored.
        /// </summary>
        void DeleteTempPath()
        {
            try
            {
                Directory.Delete(tempPath, true);
            }
            catch
            {
                // If for some reason it couldn't be deleted, too bad, it's disposable temp info.
            }
        }

        /// <summary>
        /// Byte progress for a single file; raised on the calling thread, and a handler that throws
        /// aborts the sync.
        /// </summary>
        protected void OnSyncProgressChanged(long bytesReceived, long totalBytesToReceive, Item item)
        {
            SyncProgressChanged?.Invoke(this, new SyncProgressChangedEventArgs(bytesReceived, totalBytesToReceive, item));
        }

        /// <summary>
        /// Stage announcement sent before each step of Start, so the UI shows the step that is
        /// about to run.
        /// </summary>
        protected void OnSyncProgressChanged(SyncStage syncStage)
        {
            SyncProgressChanged?.Invoke(this, new SyncProgressChangedEventArgs(syncStage));
        }
    }
}
