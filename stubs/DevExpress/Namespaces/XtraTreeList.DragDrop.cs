// Stands in for the DevExpress.XtraTreeList.DragDrop namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraTreeList.DragDrop
{
    internal static class NamespaceMarker { }
}
