// Stands in for DevExpress.XtraBars.ToolTipAnchor: where the tooltips of a bar manager's items appear.
namespace DevExpress.XtraBars
{
    public enum ToolTipAnchor { Default, BarItemLink, Cursor }
}
