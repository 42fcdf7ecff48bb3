// Stands in for DevExpress.XtraWizard.WelcomeWizardPage: the first page of a wizard.
namespace DevExpress.XtraWizard
{
    public class WelcomeWizardPage : WizardPage
    {
        public string IntroductionText { get; set; } = "";
    }
}
