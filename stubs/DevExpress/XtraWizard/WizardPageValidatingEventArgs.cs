// Stands in for DevExpress.XtraWizard.WizardPageValidatingEventArgs: lets a page refuse to be left.
using System;

namespace DevExpress.XtraWizard
{
    public class WizardPageValidatingEventArgs : EventArgs
    {
        public WizardPageValidatingEventArgs(Direction direction)
        {
            Direction = direction;
        }

        public Direction Direction { get; }
        public bool Valid { get; set; } = true;
        public string ErrorText { get; set; }
    }
}
