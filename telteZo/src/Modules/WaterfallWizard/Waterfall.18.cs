namespace telteZo.Modules.WaterfallWizard
{
    public partial class Waterfall
    {
    }
}
