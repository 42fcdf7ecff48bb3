using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace telteZo.Helpers
{
    /// <summary>
    /// Reads the mouse position and buttons straight from the system, so it also works while
    /// another window has the capture.
    /// </summary>
    public static class MouseHelpers
    {
        private const int VK_LBUTTON = 0x01;
        private const int VK_RBUTTON = 0x02;
        private const int VK_MBUTTON = 0x04;

        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(out POINT lpPoint);

        [DllImport("user32.dll")]
        private static extern short GetAsyncKeyState(int vKey);

        public static Point GetMousePosition()
        {
            // On failure p keeps its zero fields.
            GetCursorPos(out POINT p);
            return new Point(p.X, p.Y);
        }

        /// <summary>
        /// The buttons held down now (the high bit of the key state); None when no button is.
        /// </summary>
        public static MouseButtons GetMouseButton()
        {
            MouseButtons buttons = MouseButtons.None;
            if ((GetAsyncKeyState(VK_LBUTTON) & 0x8000) != 0) buttons |= MouseButtons.Left;
            if ((GetAsyncKeyState(VK_RBUTTON) & 0x8000) != 0) buttons |= MouseButtons.Right;
            if ((GetAsyncKeyState(VK_MBUTTON) & 0x8000) != 0) buttons |= MouseButtons.Middle;
            return buttons;
        }
    }
}
