/*
 * Reads the mouse through Win32 calls: the cursor's screen position as a Point, and which button
 * is held right now, reported as a button-down message code.
 */
using System.Runtime.InteropServices;
using System.Drawing;

namespace telteZo.Modules.WaterfallWizard
{
    public class MouseHelper
    {
        /// <summary>
        /// Sequential layout keeps X before Y, matching the native point that GetCursorPos fills.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct POINT
        {
            public int X;
            public int Y;
        }

        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(out POINT lpPoint);//注意大小写

        public static Point GetMousePosition()
        {
            POINT p;
            GetCursorPos(out p);
            return new Point(p.X, p.Y);
        }

        private const int VK_LBUTTON = 0x01;//鼠标左键 Virtual Key(VK)
        private const int VK_RBUTTON = 0x02;//鼠标右键 Virtual Key(VK)
        const int WM_LBUTTONDOWN = 0x0201;//按下鼠标左键时的消息  
        const int WM_RBUTTONDOWN = 0x0204;//按下鼠标右键时的消息 
        [DllImport("user32.dll")]
        private static extern short GetAsyncKeyState(int vKey);

        public static int GetMouseVK()
        {
            // Bit 0x8000 is set while the key is down; left is tested first, so holding both
            // returns the left code.
            if ((GetAsyncKeyState(VK_LBUTTON) & 0x8000) != 0)
            {
                return WM_LBUTTONDOWN;
            }
            if ((GetAsyncKeyState(VK_RBUTTON) & 0x8000) != 0)
            {
                return WM_RBUTTONDOWN;
            }
            // Zero means neither button is down.
            return 0;
        }
    }
}
