using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace telteZo.Helpers
{
    public static class ScreenExtensions
    {
        private const uint MONITOR_DEFAULTTONEAREST = 2;

        [DllImport("user32.dll")]
        private static extern IntPtr MonitorFromPoint(Point pt, uint dwFlags);

        [DllImport("shcore.dll")]
        private static extern int GetDpiForMonitor(IntPtr hmonitor, DpiType dpiType, out uint dpiX, out uint dpiY);

        /// <summary>
        /// The DPI of the monitor that holds the screen's top-left corner (Windows 8.1 and later).
        /// Throws when the system cannot tell.
        /// </summary>
        public static void GetDpi(this Screen screen, DpiType dpiType, out uint dpiX, out uint dpiY)
        {
            Point pt = new Point(screen.Bounds.Left + 1, screen.Bounds.Top + 1);
            IntPtr monitor = MonitorFromPoint(pt, MONITOR_DEFAULTTONEAREST);
            int result = GetDpiForMonitor(monitor, dpiType, out dpiX, out dpiY);
            if (result != 0) throw new COMException("GetDpiForMonitor failed", result);
        }
    }
}
