/*
 * Win32 window enumeration through user32 P/Invoke. IsMessageBoxOpen scans the windows of each
 * thread in the current process for a dialog-class window; GetWindowHandles scans all top-level
 * windows and keeps those owned by processes of a given name with a given class name, stopping
 * after maxCount matches.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace talraNex.Helpers
{
    public static class WindowHelpers
    {
        private delegate bool WndEnumProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll", SetLastError = true)]
        static extern bool EnumWindows(WndEnumProc lpEnumFunc, IntPtr lParam);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool EnumThreadWindows(int dwThreadId, WndEnumProc lpfn, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern int GetClassName(IntPtr hWnd, StringBuilder buffer, int buflen);

        [DllImport("user32.dll", SetLastError = true)]
        static extern int GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId);

        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr GetDlgItem(IntPtr hWnd, int item);

        /// <summary>
        /// Enumeration stops when the callback returns false, which happens for a dialog-class
        /// window with a 0xFFFF item; that stop is then reported as an open box.
        /// </summary>
        public static bool IsMessageBoxOpen()
        {
            foreach (ProcessThread t in Process.GetCurrentProcess().Threads)
            {
                // Reset for each thread, so only a match in this thread's enumeration counts.
                bool found = false;
                // EnumThreadWindows also returns false when the thread has no windows, so found
                // must confirm that the callback stopped it.
                if (!EnumThreadWindows(t.Id, (hWnd, lParam) => {

                    // GetClassName truncates names longer than the buffer.
                    StringBuilder clsName = new StringBuilder(260);
                    GetClassName(hWnd, clsName, clsName.Capacity);
                    if(clsName.ToString() != "#32770")
                    {
                        return true;
                    }

                    found = GetDlgItem(hWnd, 0xFFFF) != IntPtr.Zero;
                    return !found; 

                }, IntPtr.Zero) && found)
                {
                    return true;
                }
            }
            return false;
        }

        public static List<IntPtr> GetWindowHandles(string processName, string className, int maxCount = int.MaxValue)
        {
            List<IntPtr> handles = new List<IntPtr>();
            // The process list is a snapshot taken once; windows of matching processes started
            // later are ignored.
            Process[] processes = Process.GetProcessesByName(processName);
            Process proc = null;
            EnumWindows((hWnd, lParam) => {
                GetWindowThreadProcessId(hWnd, out int processId);
                proc = processes.FirstOrDefault(p => p.Id == processId);
                if (proc != null)
                {
                    StringBuilder clsName = new StringBuilder(256);
                    GetClassName(hWnd, clsName, clsName.Capacity);
                    if (clsName.ToString() == className)
                    {
                        handles.Add(hWnd);
                    }
                    // Checked only for windows of matching processes, so with the default
                    // int.MaxValue the enumeration runs to the end.
                    if(handles.Count == maxCount)
                    {
                        return false;
                    }
                }
                return true;

            }, IntPtr.Zero);
            return handles;
        }
    }
}
