// Stands in for the DevExpress.XtraVerticalGrid.Events namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraVerticalGrid.Events
{
    internal static class NamespaceMarker { }
}
