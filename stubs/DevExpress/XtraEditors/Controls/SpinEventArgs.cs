// Stands in for DevExpress.XtraEditors.Controls.SpinEventArgs: a spin up or down that a handler may take over.
using System;

namespace DevExpress.XtraEditors.Controls
{
    public class SpinEventArgs : EventArgs
    {
        public SpinEventArgs(bool isSpinUp)
        {
            IsSpinUp = isSpinUp;
        }

        public bool IsSpinUp { get; }
        public bool Handled { get; set; }
    }
}
