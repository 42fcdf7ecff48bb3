/*
 * Keeps zip backups of the user data folder under a per-machine subfolder and restores them. At
 * startup Initialize picks a branch: on a fresh install it searches the backup path for existing
 * archives and restores one or prompts the user; on later starts it runs Create on a background
 * thread at most once per calendar day, using a stored whole-day number. Create and Restore share
 * the running flag that IsRunning reports. Restore moves the current folder aside before
 * extracting and moves it back on failure, and ReloadUserData then reinitializes the parts that
 * load user data.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Alphaleonis.Win32.Filesystem;
using telteZo.Core;
using telteZo.Forms;
using telteZo.Helpers;
using telteZo.Modules.ElementWizard.TeamElements;
using telteZo.Styles;

namespace telteZo.Modules.Backup
{
    public static class AutoBackup
    {
        #region Variables

        /// <summary>
        /// True only while Create or Restore is executing; both clear it in their finally blocks,
        /// and IsRunning is the only reader.
        /// </summary>
        private static bool running;

        #endregion

        #region Properties

        /// <summary>
        /// Defaults to true when the setting has never been stored.
        /// </summary>
        public static bool Enabled
        {
            get
            {
                return Settings.Read("autoBackupEnabled", true);
            }
        }

        /// <summary>
        /// A stored path wins: it is trimmed, trailing backslashes are removed and environment
        /// variables are expanded, so " %USERPROFILE%\Bak\ " becomes the expanded "...\Bak".
        /// Otherwise the first non-blank of three environment variables gets fixed subfolders
        /// appended. With none set the result is "", which callers treat as no path configured.
        /// </summary>
        public static string Path
        {
            get
            {
                var path = Settings.Read("autoBackupPath", null as string, false);

                if (path != null)
                {
                    return Environment.ExpandEnvironmentVariables(path.Trim().TrimEnd('\\').Trim());
                }

                path = Environment.GetEnvironmentVariable("OneDriveCommercial");

                if (string.IsNullOrWhiteSpace(path))
                {
                    path = Environment.GetEnvironmentVariable("OneDriveConsumer");
                }

                if (string.IsNullOrWhiteSpace(path))
                {
                    path = Environment.GetEnvironmentVariable("OneDrive");
                }

                if (!string.IsNullOrWhiteSpace(path))
                {
                    return Alphaleonis.Win32.Filesystem.Path.Combine(path, "TellaNix", "Backup", "rendavo");
                }

                return "";
            }
        }

        /// <summary>
        /// Archives kept per machine folder, default 2; the value 1 also makes Create reuse one
        /// fixed file name.
        /// </summary>
        public static int Count
        {
            get
            {
                return Settings.Read("autoBackupCount", 2);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// 0 means no backup has ever been recorded.
        /// </summary>
        private static int GetLast()
        {
            return Settings.Read("lastAutoBackup", 0);
        }

        /// <summary>
        /// Casting ToOADate to int drops the time of day, so every moment of one local day stores
        /// the same number; this is what limits automatic backups to one per day.
        /// </summary>
        private static void SetLast()
        {
            Settings.Write("lastAutoBackup", (int)DateTime.Now.ToOADate());
        }

        public static void Initialize()
        {
            if (Enabled)
            {
                if (Settings.FreshInstall)
                {
                    var backups = new List<string>();

                    try
                    {
                        // Only folders ending in the two platform suffixes count as machine
                        // folders, and each contributes its newest zip by last write time. Any IO
                        // error, such as an empty Path, is swallowed, so startup goes on with
                        // whatever was collected.
                        foreach (var directory in Directory.GetDirectories(Path).Where(d => d.EndsWith(" [Windows]", StringComparison.Ordinal) || d.EndsWith(" [macOS]", StringComparison.Ordinal)))
                        {
                            var file = Directory.GetFiles(directory, "*.zip").OrderBy(f => File.GetLastWriteTimeUtc(f)).LastOrDefault();

                            if (file != null)
                            {
                                backups.Add(file);
                            }
                        }
                    }
                    catch
                    {
                    }

                    // Exactly one candidate archive is restored directly, with a confirmation
                    // first unless autoBackupConfirmRestore is false.
                    if (backups.Count == 1)
                    {
                        if (!Settings.Read("autoBackupConfirmRestore", true) || UiHelpers.AskQuestion(Resources.Modules.Backup.AutoBackup.FreshInstall_ConfirmRestore, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1, FormLocation.Center, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            using (var dialog = new Progress(true))
                            {
                                dialog.Title = Resources.Modules.Backup.AutoBackup.RestoreProgress_Title;
                                dialog.Info = Resources.Modules.Backup.AutoBackup.RestoreProgress_Info;
                                dialog.Heading = Resources.Modules.Backup.AutoBackup.RestoreProgress_Heading;
                                dialog.Show();

                                // Restore runs on this thread while the progress dialog is open.
                                var success = Restore(backups[0]);

                                dialog.Close();

                                if (success)
                                {
                                    // Reloading happens only on success, because a failed restore
                                    // has rolled the old folder back.
                                    ReloadUserData();

                                    UiHelpers.ShowInformation(Resources.Modules.Backup.AutoBackup.Restore_Success, FormLocation.Center, false);
                                }
                                else
                                {
                                    UiHelpers.ShowError(Resources.Modules.Backup.AutoBackup.Restore_Error, FormLocation.Center);
                                }
                            }
                        }
                    }
                    else if (backups.Count > 1)
                    {
                        // With archives from several machines the user must choose one in the
                        // form.
                        if (Settings.Read("autoBackupSelectBackup", true))
                        {
                            UiHelpers.ShowInformation(Resources.Modules.Backup.AutoBackup.FreshInstall_SelectBackup, FormLocation.Center, false);

                            Show();
                        }
                    }
                    else
                    {
                        ReviewSettingsOrSelectPath();
                    }

                    // Recording today also stops the daily branch from creating a backup later on
                    // this same day.
                    SetLast();
                }
                else if (GetLast() == 0)
                {
                    // An existing install that never recorded a backup gets the same prompts as a
                    // fresh install, without searching for archives.
                    ReviewSettingsOrSelectPath();

                    SetLast();
                }
                else if (Path != null && Path != "" && (int)DateTime.Now.ToOADate() > GetLast())
                {
                    // Example: stored day 44999 and today 45000 starts a backup, while a second
                    // start on day 45000 does not. The thread runs below normal priority so
                    // startup is not held up; its result is discarded, and Create logs its own
                    // errors.
                    new Thread(() =>
                    {
                        Create();
                    })
                    {
                        Priority = ThreadPriority.BelowNormal
                    }.Start();
                }
            }
        }

        private static void ReviewSettingsOrSelectPath()
        {
            // Each of the two prompts can be switched off by its own setting, in which case
            // nothing is shown.
            if (Path != null && Path != "")
            {
                if (Settings.Read("autoBackupReviewSettings", true))
                {
                    UiHelpers.ShowInformation(Resources.Modules.Backup.AutoBackup.FreshInstall_ReviewSettings, FormLocation.Center, false);

                    Show();
                }
            }
            else
            {
                if (Settings.Read("autoBackupSelectPath", true))
                {
                    UiHelpers.ShowInformation(Resources.Modules.Backup.AutoBackup.FreshInstall_SelectPath, FormLocation.Center, false);

                    Show();
                }
            }
        }

        public static void Show()
        {
            // The form is modal and owned by the window that the helper returns.
            using (var dialog = new AutoBackupForm())
            {
                dialog.ShowDialog(PowerPointHelpers.IWin32Window());
            }
        }

        /// <summary>
        /// The archive is built in the temp folder and only copied over the target once complete,
        /// so a failed zip never replaces an existing backup. Any error is logged and yields false.
        /// </summary>
        public static bool Create()
        {
            try
            {
                running = true;

                // The folder name matches the " [Windows]" suffix that the fresh-install search in
                // Initialize looks for.
                var path = Alphaleonis.Win32.Filesystem.Path.Combine(Path, Environment.MachineName + " [Windows]");

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                var name = DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss", CultureInfo.InvariantCulture);
                var tempZip = Alphaleonis.Win32.Filesystem.Path.Combine(Alphaleonis.Win32.Filesystem.Path.GetTempPath(), $"rendavo_backup_{name}.zip");
                // With Count 1 every backup overwrites "Backup.zip"; otherwise the name is the
                // timestamp, unique to the second.
                var targetZip = Alphaleonis.Win32.Filesystem.Path.Combine(path, (Count == 1 ? "Backup" : name) + ".zip");
                // The file list is taken before zipping; a file that disappears meanwhile is
                // logged and skipped, while any other error aborts the whole backup.
                var files = Directory.GetFiles(Paths.User, "*", System.IO.SearchOption.AllDirectories).ToList();

                using (var zip = ZipFile.Open(tempZip, ZipArchiveMode.Create))
                {
                    foreach (var file in files)
                    {
                        try
                        {
                            // Entry names are paths relative to Paths.User with slashes, e.g.
                            // "C:\U\Styles\a.xml" with a user path of "C:\U\" gives
                            // "Styles/a.xml"; Restore requires a root "User.xml" entry.
                            zip.CreateEntryFromFileLongPath(file, file.Substring(Paths.User.Length).Replace('\\', '/'), CompressionLevel.Optimal);
                        }
                        catch (System.IO.FileNotFoundException)
                        {
                            UiHelpers.LogError($"File {file} not found while creating backup.");
                        }
                    }
                }

                File.Copy(tempZip, targetZip, true);
                File.Delete(tempZip);

                SetLast();

                // Every zip in the folder counts, sorted oldest first, so the loop deletes the
                // oldest Count-excess. Example: 5 archives with Count 2 gives i = 0, 1, 2 and
                // deletes three, keeping the newest two.
                var files2 = Directory.GetFiles(path, "*.zip", System.IO.SearchOption.TopDirectoryOnly).OrderBy(f => File.GetLastWriteTimeUtc(f)).ToList();

                for (var i = 0; i < files2.Count - Count; i++)
                {
                    try
                    {
                        File.Delete(files2[i], true);
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError($"Error deleting old backup: {files2[i]}");
                        UiHelpers.LogError(ex);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);

                return false;
            }
            finally
            {
                running = false;
            }
        }

        public static bool IsRunning()
        {
            // The warning is shown here, so callers only need to check the result and return.
            if (running)
            {
                UiHelpers.ShowWarning(Resources.Modules.Backup.AutoBackup.AlreadyRunning, FormLocation.NearCursor);

                return true;
            }

            return false;
        }

        public static bool Restore(string path)
        {
            // Trimming makes the timestamp suffix extend the folder name itself, e.g. "...\User"
            // becomes "...\User_yyMMdd_HHmmss", a sibling folder.
            var current = Paths.User.TrimEnd('\\');
            var original = current + DateTime.Now.ToString("_yyMMdd_HHmmss", CultureInfo.InvariantCulture);
            var restored = false;

            try
            {
                running = true;

                if (Directory.Exists(current))
                {
                    // The folder is moved rather than copied so the rollback can restore it whole.
                    Directory.Move(current, original);
                }
                else
                {
                    // When no user folder existed, nothing is renamed, so a failure leaves nothing
                    // to move back.
                    Directory.CreateDirectory(Paths.User);
                }

                using (var zip = ZipFile.Open(path, ZipArchiveMode.Read))
                {
                    // An archive without a root "User.xml" is rejected before anything is written.
                    if (zip.GetEntry("User.xml") == null)
                    {
                        throw new InvalidOperationException($"Invalid backup: {path}");
                    }

                    zip.ExtractToDirectoryLongPath(current);
                }

                // Set only after extraction completes; the finally block deletes the renamed copy
                // only when this is true.
                restored = true;

                return true;
            }
            catch (Exception ex)
            {
                UiHelpers.LogError($"Error trying to restore '{path}'");
                UiHelpers.LogError(ex);

                try
                {
                    // The rollback runs only if the rename happened, and the partial folder is
                    // removed first because Move needs the target to be absent.
                    if (Directory.Exists(original))
                    {
                        // Nothing may have been extracted yet (an archive refused before that).
                        if (Directory.Exists(current))
                        {
                            Directory.Delete(current, true, true);
                        }
                        Directory.Move(original, current);
                    }
                }
                catch (Exception ex2)
                {
                    UiHelpers.LogError($"Error trying to roll back '{original}' => '{current}'");
                    UiHelpers.LogError(ex2);
                }

                return false;
            }
            finally
            {
                // Runs on both paths. After success the renamed copy is no longer needed; after a
                // rollback that moved it back, it no longer exists. If the rollback itself failed,
                // the renamed copy is kept.
                try
                {
                    if (restored && Directory.Exists(original))
                    {
                        Directory.Delete(original, true, true);
                    }
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError($"Error trying to delete '{original}'");
                    UiHelpers.LogError(ex);
                }

                running = false;
            }
        }

        public static void ReloadUserData()
        {
            // Settings are reloaded first, with true passed in; the shortcut manager is skipped
            // when it has not been created.
            Settings.Initialize(true);

            LicenseManager.InitializeFast();
            LicenseManager.InitializeSlow();

            StyleManager.Initialize();

            Globals.ShortcutManager?.LoadShortcuts();

            TeamElementsCore.UpdateTeamElementsLocations();
        }

        #endregion
    }
}
