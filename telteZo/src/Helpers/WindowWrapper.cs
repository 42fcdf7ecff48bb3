using System;
using System.Windows.Forms;

namespace telteZo.Helpers
{
    /// <summary>
    /// Lets a native window handle serve as the owner of a dialog.
    /// </summary>
    public class WindowWrapper : IWin32Window
    {
        public WindowWrapper(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; private set; }
    }
}
