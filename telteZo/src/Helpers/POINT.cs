using System.Runtime.InteropServices;

namespace telteZo.Helpers
{
    /// <summary>
    /// Native POINT; also used as a (column, row) key, since a struct compares by value.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int X;
        public int Y;

        public POINT(int x, int y)
        {
            X = x;
            Y = y;
        }
    }
}
