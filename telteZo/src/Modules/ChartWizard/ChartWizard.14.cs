namespace telteZo.Modules.ChartWizard
{
	public partial class ChartWizard : Module
	{
	}
}
