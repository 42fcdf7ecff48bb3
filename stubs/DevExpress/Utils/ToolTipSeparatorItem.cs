// Stands in for DevExpress.Utils.ToolTipSeparatorItem: a dividing line between the items of a SuperToolTip.
namespace DevExpress.Utils
{
    public class ToolTipSeparatorItem : ToolTipItem { }
}
