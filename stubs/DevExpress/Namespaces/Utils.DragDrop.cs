// Stands in for the DevExpress.Utils.DragDrop namespace, which the code imports but takes nothing from.
namespace DevExpress.Utils.DragDrop
{
    internal static class NamespaceMarker { }
}
