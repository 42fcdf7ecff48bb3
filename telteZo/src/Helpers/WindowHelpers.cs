using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace telteZo.Helpers
{
    /// <summary>
    /// Thin wrappers around the user32 window functions the add-in uses.
    /// </summary>
    public static class WindowHelpers
    {
        /// <summary>
        /// Class style that greys out the close button and Alt+F4 (CreateParams.ClassStyle).
        /// </summary>
        public const int CP_NOCLOSE_BUTTON = 0x200;

        public delegate bool EnumThreadWindowsProc(IntPtr hWnd, IntPtr lParam);

        private const uint GW_HWNDPREV = 3;
        private const int SW_SHOWMINIMIZED = 2;
        private const int SW_SHOW = 5;
        private const int SW_RESTORE = 9;
        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_NOMOVE = 0x0002;
        private const uint SWP_NOACTIVATE = 0x0010;
        private const uint MF_BYCOMMAND = 0x0000;
        private const uint SC_CLOSE = 0xF060;

        [DllImport("user32.dll", EntryPoint = "GetParent")]
        private static extern IntPtr NativeGetParent(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
        private static extern bool NativeSetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint uFlags);

        [DllImport("user32.dll", EntryPoint = "EnableWindow")]
        private static extern bool NativeEnableWindow(IntPtr hWnd, bool bEnable);

        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern bool NativeSetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
        private static extern IntPtr NativeGetForegroundWindow();

        [DllImport("user32.dll", EntryPoint = "SetFocus")]
        private static extern IntPtr NativeSetFocus(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "GetClassName", CharSet = CharSet.Unicode)]
        private static extern int NativeGetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
        private static extern bool NativeGetWindowRect(IntPtr hWnd, out RECT lpRect);

        [DllImport("user32.dll", EntryPoint = "GetClientRect")]
        private static extern bool NativeGetClientRect(IntPtr hWnd, out RECT lpRect);

        [DllImport("user32.dll")]
        private static extern bool GetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT lpwndpl);

        [DllImport("user32.dll")]
        private static extern bool SetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT lpwndpl);

        [DllImport("user32.dll")]
        private static extern IntPtr GetWindow(IntPtr hWnd, uint uCmd);

        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        private static extern bool NativeShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll", EntryPoint = "IsWindow")]
        private static extern bool NativeIsWindow(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId")]
        private static extern uint NativeGetWindowThreadProcessId(IntPtr hWnd, IntPtr lpdwProcessId);

        [DllImport("user32.dll", EntryPoint = "GetDesktopWindow")]
        private static extern IntPtr NativeGetDesktopWindow();

        [DllImport("user32.dll", EntryPoint = "EnumThreadWindows")]
        private static extern bool NativeEnumThreadWindows(uint dwThreadId, EnumThreadWindowsProc lpfn, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        private static extern bool DeleteMenu(IntPtr hMenu, uint uPosition, uint uFlags);

        [DllImport("user32.dll")]
        private static extern bool DrawMenuBar(IntPtr hWnd);

        public static IntPtr GetParent(IntPtr hWnd) => NativeGetParent(hWnd);

        /// <summary>
        /// Puts the window directly below insertAfter in the z-order, without moving, sizing or
        /// activating it.
        /// </summary>
        public static bool SetWindowPos(IntPtr hWnd, IntPtr insertAfter)
        {
            return NativeSetWindowPos(hWnd, insertAfter, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOACTIVATE);
        }

        public static bool EnableWindow(IntPtr hWnd, bool enable) => NativeEnableWindow(hWnd, enable);

        public static bool SetForegroundWindow(IntPtr hWnd) => NativeSetForegroundWindow(hWnd);

        public static IntPtr GetForegroundWindow() => NativeGetForegroundWindow();

        public static IntPtr SetFocus(IntPtr hWnd) => NativeSetFocus(hWnd);

        /// <summary>
        /// Restores the window when it is minimized, brings it to the front and gives it focus.
        /// </summary>
        public static void FocusWindow(IntPtr hWnd)
        {
            if (IsMinimized(hWnd)) NativeShowWindow(hWnd, SW_RESTORE);
            NativeSetForegroundWindow(hWnd);
            NativeSetFocus(hWnd);
        }

        /// <summary>
        /// The window's class name, or an empty string when there is none.
        /// </summary>
        public static string GetClassName(IntPtr hWnd)
        {
            StringBuilder sb = new StringBuilder(256);
            int length = NativeGetClassName(hWnd, sb, sb.Capacity);
            return length > 0 ? sb.ToString(0, length) : string.Empty;
        }

        public static bool GetWindowRect(IntPtr hWnd, out RECT rect) => NativeGetWindowRect(hWnd, out rect);

        public static bool GetClientRect(IntPtr hWnd, out RECT rect) => NativeGetClientRect(hWnd, out rect);

        public static WINDOWPLACEMENT GetPlacement(IntPtr hWnd)
        {
            WINDOWPLACEMENT placement = new WINDOWPLACEMENT();
            placement.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));
            GetWindowPlacement(hWnd, ref placement);
            return placement;
        }

        public static bool SetPlacement(IntPtr hWnd, WINDOWPLACEMENT placement) => SetWindowPlacement(hWnd, ref placement);

        /// <summary>
        /// The window just above the given one in the z-order.
        /// </summary>
        public static IntPtr GetNextWindow(IntPtr hWnd) => GetWindow(hWnd, GW_HWNDPREV);

        /// <summary>
        /// Shows the window, restoring it when it is minimized.
        /// </summary>
        public static bool ShowWindow(IntPtr hWnd)
        {
            return NativeShowWindow(hWnd, IsMinimized(hWnd) ? SW_RESTORE : SW_SHOW);
        }

        private static bool IsMinimized(IntPtr hWnd) => GetPlacement(hWnd).showCmd == SW_SHOWMINIMIZED;

        public static bool IsWindow(IntPtr hWnd) => NativeIsWindow(hWnd);

        public static uint GetWindowThreadProcessId(IntPtr hWnd, IntPtr processId) => NativeGetWindowThreadProcessId(hWnd, processId);

        public static IntPtr GetDesktopWindow() => NativeGetDesktopWindow();

        public static bool EnumThreadWindows(uint threadId, EnumThreadWindowsProc callback, IntPtr lParam)
        {
            return NativeEnumThreadWindows(threadId, callback, lParam);
        }

        /// <summary>
        /// Removes Close from the form's system menu, which also disables the title bar's close
        /// button.
        /// </summary>
        public static void RemoveCloseFromSystemMenu(Form form)
        {
            IntPtr menu = GetSystemMenu(form.Handle, false);
            if (menu == IntPtr.Zero) return;
            DeleteMenu(menu, SC_CLOSE, MF_BYCOMMAND);
            DrawMenuBar(form.Handle);
        }

        /// <summary>
        /// Restores both windows and puts them side by side on the working area of the screen
        /// that holds the first: the first on the left half, the second on the right half.
        /// </summary>
        public static void SplitScreen(IntPtr left, IntPtr right)
        {
            Rectangle area = Screen.FromHandle(left).WorkingArea;
            int half = area.Width / 2;

            foreach (IntPtr hWnd in new[] { left, right })
            {
                WINDOWPLACEMENT placement = GetPlacement(hWnd);
                placement.showCmd = SW_RESTORE;
                placement.rcNormalPosition = new RECT
                {
                    Left = hWnd == left ? area.Left : area.Left + half,
                    Top = area.Top,
                    Right = hWnd == left ? area.Left + half : area.Right,
                    Bottom = area.Bottom
                };
                SetWindowPlacement(hWnd, ref placement);
            }
        }
    }
}
