// Stands in for DevExpress.Utils.ToolTipType.
namespace DevExpress.Utils
{
    public enum ToolTipType { Default, Standard, SuperTip, Flyout }
}
