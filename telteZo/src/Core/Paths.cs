using System;
using Microsoft.Win32;
using Alphaleonis.Win32.Filesystem;
using System.Runtime.InteropServices;
using telteZo.Helpers;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace telteZo.Core
{
    public static class Paths
    {
        /// <summary>
        /// Vendor subfolder that is appended to every special-folder root.
        /// </summary>
        private const string EE = "\\TellaNix\\TellaNix for presentations\\";

        /// <summary>
        /// Each path is computed on first access and cached for the life of the process, so later
        /// setting changes are not applied.
        /// </summary>
        private static string install;
        private static string appData;
        private static string localAppData;
        private static string commonAppData;
        private static string customization;
        private static bool? customizationWritable;
        private static string icons;
        private static string program;
        private static string user;
        private static string myElements;
        private static string myElementsXml;
        private static string myElementsBackup;
        private static string templates;
        private static string logs;
        private static string temp;

        /// <summary>
        /// The telteZo installation folder
        /// </summary>
        public static string Install
        {
            get
            {
                if (install == null)
                {
                    // The installation folder is the parent of the program folder
                    var directory = Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory);
                    // BaseDirectory ends with a backslash, so GetParent only strips that
                    // backslash; the extra Parent is what moves up one real level.
                    var directory2 = directory.Parent;
                    install = $"{directory2.FullName}\\";
                }
                return install;
            }
        }

        /// <summary>
        /// The user's ApplicationData path (i.e., C:\Users\Username\AppData\Roaming)
        /// </summary>
        public static string AppData
        {
            get
            {
                if (appData == null)
                {
                    appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + EE;
                }
                return appData;
            }
        }

        /// <summary>
        /// The user's LocalApplicationData path (i.e., C:\Users\Username\AppData\Local)
        /// </summary>
        public static string LocalAppData
        {
            get
            {
                if (localAppData == null)
                {
                    localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + EE;
                }
                return localAppData;
            }
        }

        /// <summary>
        /// The common (all users) ApplicationData path (i.e., C:\ProgramData)
        /// </summary>
        public static string CommonAppData
        {
            get
            {
                if (commonAppData == null)
                {
                    commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + EE;
                }
                return commonAppData;
            }
        }

        /// <summary>
        /// The customization path
        /// </summary>
        public static string Customization
        {
            get
            {
                if (customization == null)
                {
                    // When this setting reads User.xml, this path depends on Paths.User already
                    // being resolved.
                    customization = FormatPath(Settings.Read("customizationPath",
                                                             $"{Install}Customization\\"));
                }
                return customization;
            }
        }

        /// <summary>
        /// The icons path
        /// </summary>
        public static string Icons
        {
            get
            {
                if (icons == null)
                {
                    // Customization already ends with "\", so Combine simply appends "Icons\".
                    icons = FormatPath(Path.Combine(Customization, "Icons\\"));
                }
                return icons;
            }
        }

        /// <summary>
        /// Checks whether the customization is writable (i.e., an admin or user installation).
        /// </summary>
        public static bool IsCustomizationWritable
        {
            get
            {
                if (!customizationWritable.HasValue)
                {
                    // The probe writes a file, so it is cached to avoid touching the disk on every
                    // call.
                    customizationWritable = IsWritable(Customization);
                }
                return customizationWritable.Value;
            }
        }

        /// <summary>
        /// Checks whether the customization is valid, i.e., whether it contains a Styles.xml.
        /// </summary>
        public static bool IsCustomizationValid
        {
            get
            {
                return File.Exists($"{Customization}Styles.xml");
            }
        }

        /// <summary>
        /// The plugins path
        /// </summary>
        public static string Plugins
        {
            get
            {
                return $"{Customization}Plugins\\";
            }
        }

        /// <summary>
        /// The logs path
        /// </summary>
        public static string Logs
        {
            get
            {
                if (logs == null)
                {
                    logs = FormatPath(Settings.Read("logsPath", Path.GetTempPath()));
                    CreateDirectory(logs);
                }
                return logs;
            }
        }

        /// <summary>
        /// The temp path
        /// </summary>
        public static string Temp
        {
            get
            {
                if (temp == null)
                {
                    temp = FormatPath(Settings.Read("tempPath", Path.GetTempPath()));
                    CreateDirectory(temp);
                }
                return temp;
            }
        }

        /// <summary>
        /// The program path
        /// </summary>
        public static string Program
        {
            get
            {
                if (program == null)
                {
                    program = FormatPath(AppDomain.CurrentDomain.BaseDirectory);
                }
                return program;
            }
        }

        /// <summary>
        /// The user files path
        /// </summary>
        public static string User
        {
            get
            {
                if (user == null)
                {
                    // Settings.Read runs before User.xml is loaded, so only Program.xml can
                    // override this. CreateDirectory fails quietly, and then only a log entry
                    // records it.
                    user = FormatPath(Settings.Read("userPath", $"{LocalAppData}User\\"));
                    CreateDirectory(user);
                }
                return user;
            }
        }

        /// <summary>
        /// The MyElements path
        /// </summary>
        public static string MyElements
        {
            get
            {
                if (myElements == null)
                {
                    myElements = FormatPath(Settings.Read("myElementsPath", $"{User}MyElements\\"));
                    CreateDirectory(myElements);
                }
                return myElements;
            }
        }

        /// <summary>
        /// The MyElements.xml path
        /// </summary>
        public static string MyElementsXml
        {
            get
            {
                if (myElementsXml == null)
                {
                    // Unlike the other paths this one names a file, so it is only expanded, not
                    // given a trailing backslash by FormatPath, and its parent folder is created
                    // instead.
                    myElementsXml = Environment.ExpandEnvironmentVariables(Settings.Read("myElementsXmlPath", $"{User}MyElements.xml"));
                    CreateDirectory(Path.GetDirectoryName(myElementsXml));
                }
                return myElementsXml;
            }
        }

        /// <summary>
        /// The MyElements.xml backup path
        /// </summary>
        public static string MyElementsBackup
        {
            get
            {
                if (myElementsBackup == null)
                {
                    // The default is empty, and FormatPath returns "" for it, so an empty result
                    // means no backup path is configured.
                    myElementsBackup = FormatPath(Settings.Read("myElementsBackupPath", ""));
                }
                return myElementsBackup;
            }
        }

        /// <summary>
        /// The Templates path
        /// </summary>
        public static string Templates
        {
            get
            {
                if (templates == null)
                {
                    templates = User + "Templates\\";
                    CreateDirectory(templates);
                }
                return templates;
            }
        }

        /// <summary>
        /// Blank input gives "" rather than "\". Otherwise environment variables are expanded and
        /// exactly one trailing backslash is ensured; "%TEMP%\x" becomes "&lt;expanded&gt;\x\".
        /// </summary>
        public static string FormatPath(string path)
        {
            if (String.IsNullOrWhiteSpace(path))
            {
                return "";
            }

            path = Environment.ExpandEnvironmentVariables(path);

            if (!path.EndsWith("\\", StringComparison.Ordinal))
            {
                path += "\\";
            }
            return path;
        }

        /// <summary>
        /// Tries to create a particular path folder tree. Must be used in case a path is not known to exist
        /// beforehand. This is the case for the TEMP and all user directories.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="silent">If set to true, exceptions are only logged instead of being reported.</param>
        /// <returns>True if the call succeeds.</returns>
        public static bool CreateDirectory(string path, bool silent = true)
        {
            try
            {
                Directory.CreateDirectory(path);
                return true;
            }
            catch (Exception e)
            {
                if (silent)
                {
                    UiHelpers.LogError(e);
                }
                else
                {
                    UiHelpers.ReportError(e, System.Diagnostics.EventLogEntryType.Warning);
                }
                return false;
            }
        }

        /// <summary>
        /// Uses a temporary file to check whether a directory is writable.
        /// </summary>
        /// <param name="path">The path to check.</param>
        /// <returns>True if the directory is writable.</returns>
        public static bool IsWritable(string path)
        {
            try
            {
                // A random file name avoids clashes, and DeleteOnClose removes the probe as soon
                // as the stream is disposed.
                using (File.Create(Path.Combine(path, Path.GetRandomFileName()), 1, System.IO.FileOptions.DeleteOnClose))
                {
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static string Handbook
        {
            get
            {
                return Customization + Resources.Core.Paths.HandbookFile;
            }
        }

        public static string GettingStarted
        {
            get
            {
                return Customization + Resources.Core.Paths.GettingStartedFile;
            }
        }

        public static string ErrorLog
        {
            get
            {
                return Logs + "telteZo_error_log.txt";
            }
        }

        public static string DebugLog
        {
            get
            {
                return Logs + "telteZo_debug_log.txt";
            }
        }

        private static string transient;

        public static string Transient
        {
            get
            {
                if (transient == null)
                {
                    transient = Path.Combine(Temp, "telteZo_Transient\\");
                    // Unlike the other folders this is created without a catch, so a failure
                    // reaches the caller.
                    Directory.CreateDirectory(transient);
                }
                return transient;
            }
        }

        /// <summary>
        /// Each caller gets its own GUID-named subfolder. The read-only flag is cleared so the
        /// folder can later be removed by PurgeTransient.
        /// </summary>
        public static string CreateTransientFolder()
        {
            var path = Path.Combine(Transient, Guid.NewGuid().ToString() + "\\");
            Directory.CreateDirectory(path);

            var dir = new DirectoryInfo(path);
            dir.Attributes &= ~System.IO.FileAttributes.ReadOnly;

            return path;
        }

        /// <summary>
        /// Deletes all files and folders from the Transient folder that are older than
        /// the configured number of days (a week by default)
        /// </summary>
        public static void PurgeTransient()
        {
            // Fractional days are allowed; 0.5 removes items older than 12 hours.
            var days = Settings.Read("transientDays", 7f);

            try
            {
                if (Directory.Exists(Transient))
                {
                    foreach (var file in Directory.EnumerateFiles(Transient))
                    {
                        try
                        {
                            // Age is measured from the creation time, not the last write time.
                            if ((DateTime.Now - File.GetCreationTime(file)).TotalDays > days)
                            {
                                File.Delete(file, true);
                            }
                        }
                        catch
                        {
                            // It doesn't matter really, just ignore it and continue
                        }
                    }
                    foreach (var dir in Directory.EnumerateDirectories(Transient))
                    {
                        try
                        {
                            if ((DateTime.Now - Directory.GetCreationTime(dir)).TotalDays > days)
                            {
                                // The third argument asks AlphaFS to ignore read-only attributes
                                // during the recursive delete.
                                Directory.Delete(dir, true, true);
                            }
                        }
                        catch
                        {
                            // It doesn't matter really, just ignore it and continue
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }
    }
}
