using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using telteZo.Core;

namespace telteZo.Helpers
{
    /// <summary>
    /// Resource figures for logs and error reports, and the debug log.
    /// </summary>
    public static class DebugHelpers
    {
        private const uint GR_GDIOBJECTS = 0;
        private const uint GR_USEROBJECTS = 1;
        private static readonly object locker = new object();

        [DllImport("user32.dll")]
        private static extern uint GetGuiResources(IntPtr hProcess, uint uiFlags);

        public static long GdiCount => GetGuiResourceCount(GR_GDIOBJECTS);

        public static long UserCount => GetGuiResourceCount(GR_USEROBJECTS);

        public static long PrivateMemorySize
        {
            get
            {
                using (var process = Process.GetCurrentProcess())
                {
                    return process.PrivateMemorySize64;
                }
            }
        }

        /// <summary>
        /// Appends a line to the debug log. Verbose lines are written only at log level 2 or
        /// higher; log level 0 writes nothing.
        /// </summary>
        public static void Log(string message, bool verbose = false)
        {
            var level = Settings.Read("logLevel", 1);
            if (level == 0 || (verbose && level < 2))
            {
                return;
            }

            lock (locker)
            {
                try
                {
                    File.AppendAllText(Paths.DebugLog, $"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)}\t{Thread.CurrentThread.ManagedThreadId}\t{message}{Environment.NewLine}");
                }
                catch
                {
                    // Logging never fails the caller
                }
            }
        }

        private static long GetGuiResourceCount(uint flags)
        {
            try
            {
                using (var process = Process.GetCurrentProcess())
                {
                    return GetGuiResources(process.Handle, flags);
                }
            }
            catch
            {
                return -1;
            }
        }
    }
}
