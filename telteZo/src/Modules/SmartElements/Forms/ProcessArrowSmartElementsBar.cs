using telteZo.Modules.SmartElements.Elements;

namespace telteZo.Modules.SmartElements.Forms
{
    /// <summary>
    /// Edit bar of a process arrow: its tip angle.
    /// </summary>
    public class ProcessArrowSmartElementsBar : SpinSmartElementsBar<ProcessArrowSmartElement>
    {
        public ProcessArrowSmartElementsBar() : base(180, e => e.Angle, (e, v) => e.Angle = (int)v) { }
    }
}
