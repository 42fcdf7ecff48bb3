using telteZo.Modules.SmartElements.Elements;

namespace telteZo.Modules.SmartElements.Forms
{
    /// <summary>
    /// Edit bar of a rounded rectangle: its corner radius in its unit.
    /// </summary>
    public class RoundedRectangleSmartElementsBar : SpinSmartElementsBar<RoundedRectangleSmartElement>
    {
        public RoundedRectangleSmartElementsBar() : base(1000, e => (decimal)e.Radius, (e, v) => e.Radius = (float)v, isFloatValue: true) { }
    }
}
