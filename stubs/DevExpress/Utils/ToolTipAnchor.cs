// Stands in for DevExpress.Utils.ToolTipAnchor.
namespace DevExpress.Utils
{
    public enum ToolTipAnchor { Default, Cursor, Object, BarItemLink }
}
