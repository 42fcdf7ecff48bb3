using System;
using System.Windows.Forms;

namespace telteZo.Helpers
{
    /// <summary>
    /// Shows the wait cursor on a control until disposed, then puts back the cursor it had.
    /// </summary>
    public class WaitCursor : IDisposable
    {
        private readonly Control control;
        private readonly Cursor previous;

        public WaitCursor(Control control)
        {
            this.control = control;
            previous = control.Cursor;
            control.Cursor = Cursors.WaitCursor;
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            if (!control.IsDisposed) control.Cursor = previous;
            Cursor.Current = Cursors.Default;
        }
    }
}
