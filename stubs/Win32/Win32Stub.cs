// Stand-in for the Windows message loop's part in the Windows API: the host passes its key presses, mouse moves and windows
// to libWin32.so, which feeds them to the hooks and window lookups the add-in uses.
using System;
using System.Runtime.InteropServices;

namespace Win32
{
    public static class Win32Stub
    {
        private const string Lib = "libWin32.so";

        /// <summary>A key went down or up; returns true when a keyboard hook ate it.</summary>
        [DllImport(Lib, EntryPoint = "Win32Stub_KeyEvent")]
        private static extern int KeyEventNative(int vk, int down);

        public static bool KeyEvent(int vk, bool down) => KeyEventNative(vk, down ? 1 : 0) != 0;

        /// <summary>The mouse moved to a screen point; message is the WM_ code low-level mouse hooks get.</summary>
        [DllImport(Lib, EntryPoint = "Win32Stub_MouseEvent")]
        public static extern int MouseEvent(int x, int y, int message);

        /// <summary>Makes a host window known to FindWindow, EnumWindows and GetClassName.</summary>
        [DllImport(Lib, EntryPoint = "Win32Stub_RegisterWindow")]
        public static extern void RegisterWindow(IntPtr hwnd, string className, string title);

        /// <summary>A host window is gone: FindWindow no longer finds it and it is no longer in front.</summary>
        [DllImport(Lib, EntryPoint = "Win32Stub_UnregisterWindow")]
        public static extern void UnregisterWindow(IntPtr hwnd);
    }
}
