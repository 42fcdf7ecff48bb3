using System.Runtime.InteropServices;

namespace telteZo.Helpers
{
    /// <summary>
    /// Native RECT: edges in screen or client pixels.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }
}
