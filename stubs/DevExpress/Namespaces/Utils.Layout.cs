// Stands in for the DevExpress.Utils.Layout namespace, which the code imports but takes nothing from.
namespace DevExpress.Utils.Layout
{
    internal static class NamespaceMarker { }
}
