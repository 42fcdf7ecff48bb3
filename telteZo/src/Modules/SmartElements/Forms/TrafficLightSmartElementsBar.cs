using telteZo.Modules.SmartElements.Elements;

namespace telteZo.Modules.SmartElements.Forms
{
    /// <summary>
    /// Edit bar of a traffic light: its state (0 red, 1 amber, 2 green, 3 off; mixed: 0-5).
    /// </summary>
    public class TrafficLightSmartElementsBar : SpinSmartElementsBar<TrafficLightSmartElement>
    {
        public TrafficLightSmartElementsBar() : base(5, e => e.TrafficLight, (e, v) => e.TrafficLight = (int)v, showColorEdit: false) { }
    }
}
