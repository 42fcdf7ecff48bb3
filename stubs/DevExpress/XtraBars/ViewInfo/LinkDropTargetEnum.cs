// Stands in for DevExpress.XtraBars.ViewInfo.LinkDropTargetEnum: where a dragged item lands next to another.
namespace DevExpress.XtraBars.ViewInfo
{
    public enum LinkDropTargetEnum { None, Before, After }
}
