// Stands in for DevExpress.XtraWizard.WizardPageValidatingEventHandler.
namespace DevExpress.XtraWizard
{
    public delegate void WizardPageValidatingEventHandler(object sender, WizardPageValidatingEventArgs e);
}
