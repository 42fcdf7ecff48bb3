// Stands in for DevExpress.XtraWizard.WizardPage: one page of a WizardControl, a panel with a title.
using System.Windows.Forms;

namespace DevExpress.XtraWizard
{
    public class WizardPage : Panel
    {
        public WizardPage()
        {
            Dock = DockStyle.Fill;
        }

        public string DescriptionText { get; set; } = "";
        public bool AllowNext { get; set; } = true;
        public bool AllowBack { get; set; } = true;

        public event WizardPageValidatingEventHandler PageValidating;

        internal bool Validate(Direction direction)
        {
            var e = new WizardPageValidatingEventArgs(direction);
            PageValidating?.Invoke(this, e);
            if (!e.Valid && !string.IsNullOrEmpty(e.ErrorText)) MessageBox.Show(e.ErrorText);
            return e.Valid;
        }
    }
}
