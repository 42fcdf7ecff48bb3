// Stands in for DevExpress.XtraEditors.Controls.ClosedEventArgs: how an editor's drop-down closed.
using System;
using DevExpress.XtraEditors;

namespace DevExpress.XtraEditors.Controls
{
    public class ClosedEventArgs : EventArgs
    {
        public ClosedEventArgs(PopupCloseMode closeMode)
        {
            CloseMode = closeMode;
        }

        public PopupCloseMode CloseMode { get; }
    }
}
