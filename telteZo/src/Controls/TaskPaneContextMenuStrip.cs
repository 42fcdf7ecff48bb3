using System.Windows.Forms;

namespace telteZo.Controls
{
    /// <summary>
    /// Closes itself when Windows sends WM_CANCELMODE, and still passes the message on to the base
    /// handler.
    /// </summary>
    public class TaskPaneContextMenuStrip : ContextMenuStrip
    {
        private const int WM_CANCELMODE = 0x001F;

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_CANCELMODE)
            {
                // Close the context menu when the mode is cancelled
                if (Visible)
                    Close();
            }

            base.WndProc(ref m);
        }
    }
}
