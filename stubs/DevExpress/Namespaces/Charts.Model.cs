// Stands in for the DevExpress.Charts.Model namespace, which the code imports but takes nothing from.
namespace DevExpress.Charts.Model
{
    internal static class NamespaceMarker { }
}
