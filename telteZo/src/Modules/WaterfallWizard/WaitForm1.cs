using DevExpress.XtraWaitForm;

namespace telteZo.Modules.WaterfallWizard
{
    /// <summary>
    /// The progress form the overlay's splash screen manager shows while the chart is updated.
    /// </summary>
    public class WaitForm1 : WaitForm
    {
    }
}
