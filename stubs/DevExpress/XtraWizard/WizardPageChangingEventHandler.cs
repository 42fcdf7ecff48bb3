// Stands in for DevExpress.XtraWizard.WizardPageChangingEventHandler.
namespace DevExpress.XtraWizard
{
    public delegate void WizardPageChangingEventHandler(object sender, WizardPageChangingEventArgs e);
}
