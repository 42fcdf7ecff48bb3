namespace telteZo.Modules.ElementWizard
{
  public partial class ElementWizard : Module
  {
  }
}
