using System.Runtime.InteropServices;

namespace telteZo.Helpers
{
    /// <summary>
    /// Native WINDOWPLACEMENT, as read and written by WindowHelpers.GetPlacement/SetPlacement.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WINDOWPLACEMENT
    {
        public int length;
        public int flags;
        public int showCmd;
        public POINT ptMinPosition;
        public POINT ptMaxPosition;
        public RECT rcNormalPosition;
    }
}
