// Stands in for DevExpress.XtraWizard.WizardPageChangingEventArgs: the page being left and the one to show (may be changed).
using System.ComponentModel;

namespace DevExpress.XtraWizard
{
    public class WizardPageChangingEventArgs : CancelEventArgs
    {
        public WizardPageChangingEventArgs(WizardPage prevPage, WizardPage page, Direction direction)
        {
            PrevPage = prevPage;
            Page = page;
            Direction = direction;
        }

        public WizardPage PrevPage { get; }
        public WizardPage Page { get; set; }
        public Direction Direction { get; }
    }
}
