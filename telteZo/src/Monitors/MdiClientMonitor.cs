/*
 * Listens on the window that WindowHelpers.GetParent returns for the given handle. It raises
 * MdiGetActive for only one in eight WM_MDIGETACTIVE messages. A zero handle or a zero result
 * leaves it unattached.
 */
namespace telteZo.Monitors
{
    using telteZo.Helpers;
    using System;
    using System.Windows.Forms;

    public class MdiClientMonitor : NativeWindowEx
    {
        private const int WM_MDIGETACTIVE = 0x0229;

        private int count;

        public event EventHandler MdiGetActive;

        public MdiClientMonitor(int hwnd)
        {
            var wnd = (IntPtr)hwnd;

            if (wnd != IntPtr.Zero)
            {
                var hWnd = WindowHelpers.GetParent(wnd);
                if (hWnd != IntPtr.Zero)
                {
                    AssignHandle(hWnd);
                }
            }
        }

        protected override void WndProc(ref Message m)
        {
            var msg = m.Msg;

            try
            {
                if (msg == WM_MDIGETACTIVE)
                {
                    // count starts at 0, so the event fires on the 1st, 9th, 17th message and so
                    // on. The seven messages in between are skipped.
                    if (count % 8 == 0)
                    {
                        RaiseMdiGetActive();
                    }

                    count++;
                }
            }
            catch (Exception e)
            {
                UiHelpers.LogError(e);
            }
        }

        protected virtual void RaiseMdiGetActive()
        {
            MdiGetActive?.Invoke(this, new EventArgs());
        }
    }
}
