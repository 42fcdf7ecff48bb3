// Stands in for DevExpress.Utils.ToolTipStyle.
namespace DevExpress.Utils
{
    public enum ToolTipStyle { Default, Windows7, WindowsXP }
}
