// Stands in for the DevExpress.XtraTab.ViewInfo namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraTab.ViewInfo
{
    internal static class NamespaceMarker { }
}
