using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using telteZo.Forms;
using telteZo.Helpers;
using telteZo.Resources;

using telteZo.Resources.Core;

namespace telteZo.Core
{
    public static class UpdateManager
    {
        private const string SERVICE_UPDATE = "update";
        public const string UpdaterName = "zallaLor";
        private static Resources.CustomizableResourceManager resources = new Resources.CustomizableResourceManager(typeof(Resources.Core.UpdateManager));

        /// <summary>
        /// Computed once when the class is first used, so changes made to tempPath after that point
        /// are not picked up.
        /// The updater reads its settings file from the system's temp folder.
        /// </summary>
        public static string SettingsPath = Path.GetTempPath() + UpdaterName + ".txt";
        public static string UpdaterPath = Paths.Program + UpdaterName + ".exe";
        public static string TempFolder = Paths.Temp + UpdaterName + "\\";

        public static bool UpdatePending = false;

        /// <summary>
        /// Checks manually for updates and offers them to the user.
        /// Installations for all users only show a hint, since they must be updated using an MSI.
        /// </summary>
        public static void CheckForUpdateManually()
        {
            if (LicenseManager.AllUsers)
            {
                // "All users" installations must be updated using an MSI since non-admin users cannot
                // install user files to the program directory.
                UiHelpers.ShowInformation(resources.GetString("CheckForUpdateManually_AllUsersInstallation"),
                    FormLocation.NearCursor, false);
                return;
            }

            CheckForUpdate(false);
        }

        /// <summary>
        /// Checks for updates at most once a day, if automatic updates are enabled
        /// and the installation is not for all users.
        /// </summary>
        public static void CheckForUpdateAutomatically()
        {
            if (!LicenseManager.AllUsers && Settings.Read("autoUpdate", true))
            {
                // OADate whole days give a calendar-day counter. For example, 45000.75 truncates
                // to 45000, so only one automatic check runs per local day.
                if ((int)DateTime.Now.ToOADate() > Settings.Read("lastAutoUpdate", 0))
                {
                    // Last update check has not been performed earlier that day
                    CheckForUpdate(true);
                }
            }
        }

        public static void CheckForUpdate(bool silent)
        {
            // Files left over from an earlier download are removed before each check.
            DeleteTempFilesAndFolders();

            if (!silent)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            var result = WebHelpers.HttpPost(SERVICE_UPDATE, LicenseManager.UserData, silent);
            if (!silent)
            {
                Cursor.Current = Cursors.Default;
            }

            // Only an MSI link served over http(s) or from a UNC share opens the update dialog.
            // Any other response counts as no update or as an error.
            if (result != null
                && result.EndsWith(".msi", StringComparison.Ordinal)
                && (result.StartsWith("http", StringComparison.Ordinal)
                    || result.StartsWith(@"\\", StringComparison.Ordinal)))
            {
                // An update was found and an MSI to install is available now.
                // Show the update form.

                using (var upd = new Update(result))
                {
                    PowerPointHelpers.CenterForm(upd);
                    upd.ShowDialog(PowerPointHelpers.IWin32Window());
                }
            }
            else if (result != null
                && (result.Equals("noupdateavailable") || result.EndsWith(".zip", StringComparison.Ordinal)))
            {
                // No update is available (but transmission was successful)

                if (silent)
                {
                    // Log information quietly for debugging purposes
                    UiHelpers.LogError("No update available");
                }
                else
                {
                    // Show a little popup
                    UiHelpers.ShowInformation(resources.GetString("CheckForUpdate_NoUpdateAvailable"), FormLocation.NearCursor, false);
                }

                Settings.Write("lastAutoUpdate", (int)DateTime.Now.ToOADate());
            }
            else
            {
                // Some kind of error happened

                if (result != null)
                {
                    // Actual response hasn't been displayed by WebHelpers yet,
                    // so display it now
                    if (silent)
                    {
                        UiHelpers.LogError($"Update check failed ({result})");
                    }
                    else
                    {
                        UiHelpers.ShowError(String.Format(resources.GetString("CheckForUpdate_InvalidResponse"), result), FormLocation.NearCursor);
                    }
                }

                // Failures also record the check date, so a failing service is not contacted again
                // the same day.
                Settings.Write("lastAutoUpdate", (int)DateTime.Now.ToOADate());
            }
        }

        public static void DeleteTempFilesAndFolders()
        {
            try
            {
                if (File.Exists(SettingsPath))
                {
                    File.Delete(SettingsPath);
                }

                if (Directory.Exists(TempFolder))
                {
                    // Recursive deletion. Any failure in this method produces a single warning and
                    // is otherwise ignored.
                    Directory.Delete(TempFolder, true);
                }
            }
            catch
            {
                UiHelpers.ReportError("The previously downloaded update could not be deleted.",
                                      EventLogEntryType.Warning);
            }
        }
    }
}
