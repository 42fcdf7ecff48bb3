/*
 * Handles the manual user-data commands. Execute sends each command id to one of three actions: a
 * save dialog that zips the whole user folder, an open dialog that restores such a zip, or the
 * automatic backup dialog. A restore first extracts the archive into a timestamped sibling folder.
 * It then swaps that folder in for the user folder with two directory moves. Finally it reloads
 * the settings, shortcuts and team element locations that were read from the old files. The
 * staging folder is removed however the restore ends, and failures during cleanup are only logged.
 */
using System;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Alphaleonis.Win32.Filesystem;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Modules.ElementWizard.TeamElements;

namespace telteZo.Modules.Backup
{
    public class Backup : Module
    {
        /// <summary>
        /// Unknown ids fall through the switch and do nothing. The sender and tag arguments are not
        /// used here.
        /// </summary>
        public override void Execute(string id, object sender, string tag)
        {
            switch (id)
            {
                case "BackupUserData":
                    BackupUserData();
                    break;
                case "RestoreUserData":
                    RestoreUserData();
                    break;
                case "AutoBackup":
                    AutoBackup.Show();
                    break;
            }
        }

        private void BackupUserData()
        {
            using (var dialog = new SaveFileDialog())
            {
                dialog.CheckPathExists = true;
                dialog.ValidateNames = true;
                dialog.DefaultExt = "zip";
                // The resource string is used as a format string: the Windows user name is the
                // first argument and a timestamp such as 240315_091502 is the second.
                dialog.FileName = string.Format(ResourceManager.GetString("BackupUserData_FileName"), Environment.UserName, DateTime.Now.ToString("yyMMdd_HHmmss", CultureInfo.InvariantCulture));
                dialog.Filter = ResourceManager.GetString("BackupUserData_Filter");
                dialog.Title = ResourceManager.GetString("BackupUserData_Title");

                // A cancelled dialog returns without writing any file.
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // Every file under the user folder, subfolders included, goes into the
                        // archive relative to that folder.
                        var files = Directory.GetFiles(Paths.User, "*", System.IO.SearchOption.AllDirectories).ToList();
                        Zipper.Zip(dialog.FileName, files, Paths.User);

                        UiHelpers.ShowInformation(string.Format(ResourceManager.GetString("BackupUserData_Success"), dialog.FileName), FormLocation.NearCursor, false);
                    }
                    catch (Exception ex)
                    {
                        // Any failure while listing or zipping is logged in full, and the user
                        // sees only the generic error message.
                        UiHelpers.LogError(ex);

                        UiHelpers.ShowError(ResourceManager.GetString("BackupUserData_Error"), FormLocation.NearCursor);
                    }
                }
            }
        }

        private void RestoreUserData()
        {
            using (var dialog = new OpenFileDialog())
            {
                dialog.CheckFileExists = true;
                dialog.CheckPathExists = true;
                dialog.DefaultExt = "zip";
                dialog.Filter = ResourceManager.GetString("BackupUserData_Filter");
                dialog.Multiselect = false;
                dialog.ShowReadOnly = false;
                dialog.Title = ResourceManager.GetString("RestoreUserData_Title");

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Extract into a timestamped sibling folder first, so a bad archive fails
                    // before the current data is touched.
                    var path = Paths.User.TrimEnd('\\') + DateTime.Now.ToString("_yyMMdd_HHmmss", CultureInfo.InvariantCulture);

                    try
                    {
                        using (var zip = ZipFile.Open(dialog.FileName, ZipArchiveMode.Read))
                        {
                            // The return still runs the finally block, which removes any staging
                            // folder.
                            if (zip.GetEntry("User.xml") == null)
                            {
                                UiHelpers.ShowError(ResourceManager.GetString("RestoreUserData_InvalidBackup"), FormLocation.NearCursor);

                                return;
                            }

                            // If extraction fails here, the user folder has not been touched yet.
                            // Only the partly filled staging folder exists, and the finally block
                            // deletes it.
                            zip.ExtractToDirectoryLongPath(path);

                            // Old data is moved aside only after extraction succeeded; the staged copy
                            // then takes its place by a move, and the old data is deleted afterwards.
                            var old = path + "_old";

                            // The old data is renamed by adding "_old" to the staging name, for
                            // example User_240315_091502_old for a folder named User. If no user
                            // folder exists yet, nothing is moved aside and the staged copy simply
                            // becomes the user folder.
                            if (Directory.Exists(Paths.User))
                            {
                                Directory.Move(Paths.User, old);
                            }

                            // If the staged folder cannot be moved into place, the old data is
                            // moved back before the exception is rethrown to the outer handler.
                            // This keeps the user folder from being left missing.
                            try
                            {
                                Directory.Move(path, Paths.User);
                            }
                            catch
                            {
                                // The old folder only exists if the user folder was moved aside
                                // above.
                                if (Directory.Exists(old))
                                {
                                    Directory.Move(old, Paths.User);
                                }

                                throw;
                            }

                            // The swap has already succeeded at this point. A failure to delete
                            // the old copy is only logged, the restore still reports success, and
                            // the _old folder is left beside the user folder.
                            try
                            {
                                if (Directory.Exists(old))
                                {
                                    Directory.Delete(old, true, true);
                                }
                            }
                            catch (Exception ex)
                            {
                                UiHelpers.LogError("Could not delete " + old);
                                UiHelpers.LogError(ex);
                            }

                            // Reloads settings, shortcuts and team element locations from the
                            // restored files.
                            Settings.Initialize(true);

                            Globals.ShortcutManager.LoadShortcuts();

                            TeamElementsCore.UpdateTeamElementsLocations();

                            UiHelpers.ShowInformation(ResourceManager.GetString("RestoreUserData_Success"), FormLocation.NearCursor, false);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures from opening, extracting or swapping all end up here. Any
                        // rollback has already run by this point, and the finally block still
                        // removes the staging folder.
                        UiHelpers.LogError(ex);

                        UiHelpers.ShowError(ResourceManager.GetString("RestoreUserData_Error"), FormLocation.NearCursor);
                    }
                    finally
                    {
                        // After a successful move the staging folder is gone; it is only still
                        // there when extraction or replacement failed.
                        try
                        {
                            if (Directory.Exists(path))
                            {
                                Directory.Delete(path, true, true);
                            }
                        }
                        catch (Exception ex)
                        {
                            UiHelpers.LogError("Could not delete " + path);
                            UiHelpers.LogError(ex);
                        }
                    }
                }
            }
        }
    }
}
