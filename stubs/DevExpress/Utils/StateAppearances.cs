// Stands in for DevExpress.Utils.StateAppearances: one appearance per state of an element.
namespace DevExpress.Utils
{
    public class StateAppearances
    {
        public AppearanceObject Hovered { get; } = new AppearanceObject();
    }
}
