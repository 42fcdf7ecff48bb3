/*
 * Shared helpers: an append-only log file in the temp folder, byte and duration formatting,
 * resource lookup, a PowerPoint check and a reflective default-culture override. Logging and
 * culture setting swallow their own exceptions, so callers never see failures from them.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using brivaNor.Properties;

namespace brivaNor
{
    public static class Utilities
    {
        private const string LOG_FILE = "brivaNor_log.txt";
        private static string version;
        private static string logPath;
        /// <summary>
        /// Serializes appends so lines from concurrent callers, such as the timer thread, do not
        /// interleave.
        /// </summary>
        private static object sync = new object();

        private static string Version
        {
            get
            {
                if (version == null)
                {
                    version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                }
                return version;
            }
        }

        public static string LogPath
        {
            get
            {
                if (logPath == null)
                {
                    logPath = Path.Combine(Path.GetTempPath(), LOG_FILE);
                }
                return logPath;
            }
        }

        public static string GetBytesString(long bytes)
        {
            string[] Suffix = { "B", "KB", "MB", "GB", "TB", "PB", "EB" };

            if (bytes == 0)
            {
                return "0 " + Suffix[0];
            }

            // power = floor(log base 1024 of the magnitude of bytes), e.g. 1536 → power 1 → "1.5 KB". A long tops
            // out below 8 EB, so power stays within Suffix.
            var power = Convert.ToInt32(Math.Floor(Math.Log(Math.Abs((double)bytes), 1024)));
            // Rounded to one decimal and re-signed, e.g. -2048 gives power 1 and "-2 KB"; the
            // number uses the current culture.
            var result = Math.Round(Math.Abs((double)bytes) / Math.Pow(1024, power), 1);
            return (Math.Sign(bytes) * result).ToString() + " " + Suffix[power];
        }

        public static string FormatDuration(double duration)
        {
            // Invariant culture with one decimal, e.g. 12.345 becomes "12.3" even where the
            // culture uses a comma.
            return duration.ToString("0.0", CultureInfo.InvariantCulture);
        }

        public static void Log(Exception e, bool console = false)
        {
            Log(e.ToString(), console);
        }

        public static void Log(string message, Exception e, bool console = false)
        {
            Log(string.Join(Environment.NewLine, message, e), console);
        }

        public static void Log(string message, bool console = false)
        {
            if (console)
            {
                Console.WriteLine(message);
            }

            try
            {
                lock (sync)
                {
                    // The file is opened in append mode and closed on each call; any I/O error is
                    // dropped by the empty catch.
                    using (var writer = new StreamWriter(LogPath, true))
                    {
                        // Each line holds the local timestamp, assembly version and message,
                        // separated by tabs.
                        writer.WriteLine(string.Join("\t", DateTime.Now, Version, message));
                    }
                }
            }
            catch { }
        }

        public static bool IsPowerPointRunning()
        {
            try
            {
                // Any failure, including no registered instance, counts as not running.
                Marshal.GetActiveObject("Powerpoint.Application");
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static string GetResourceString(string name)
        {
            // Returns null when no resource has that name.
            return Resources.ResourceManager.GetString(name);
        }

        public static void SetDefaultCulture(CultureInfo culture)
        {
            Type type = typeof(CultureInfo);

            try
            {
                // Sets CultureInfo's private static default-culture fields by reflection; one
                // catch covers all four writes, so the first that fails skips the rest.
                type.InvokeMember("s_userDefaultCulture",
                                    BindingFlags.SetField | BindingFlags.NonPublic | BindingFlags.Static,
                                    null,
                                    culture,
                                    new object[] { culture });

                type.InvokeMember("s_userDefaultUICulture",
                                    BindingFlags.SetField | BindingFlags.NonPublic | BindingFlags.Static,
                                    null,
                                    culture,
                                    new object[] { culture });

                type.InvokeMember("m_userDefaultCulture",
                                    BindingFlags.SetField | BindingFlags.NonPublic | BindingFlags.Static,
                                    null,
                                    culture,
                                    new object[] { culture });

                type.InvokeMember("m_userDefaultUICulture",
                                    BindingFlags.SetField | BindingFlags.NonPublic | BindingFlags.Static,
                                    null,
                                    culture,
                                    new object[] { culture });
            }
            catch { }
        }

    }
}
