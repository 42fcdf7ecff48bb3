using telteZo.Modules.SmartElements.Elements;

namespace telteZo.Modules.SmartElements.Forms
{
    /// <summary>
    /// Edit bar of a percent bar: its percent.
    /// </summary>
    public class PercentBarSmartElementsBar : SpinSmartElementsBar<PercentBarSmartElement>
    {
        public PercentBarSmartElementsBar() : base(100, e => e.Percent, (e, v) => e.Percent = (int)v) { }
    }
}
