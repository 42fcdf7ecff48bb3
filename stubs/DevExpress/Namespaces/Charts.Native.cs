// Stands in for the DevExpress.Charts.Native namespace, which the code imports but takes nothing from.
namespace DevExpress.Charts.Native
{
    internal static class NamespaceMarker { }
}
