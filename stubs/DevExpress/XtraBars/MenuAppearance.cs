// Stands in for DevExpress.XtraBars.MenuAppearance: the appearances of a popup menu.
namespace DevExpress.XtraBars
{
    public class MenuAppearance
    {
        public DevExpress.Utils.StateAppearances AppearanceMenu { get; } = new DevExpress.Utils.StateAppearances();
    }
}
