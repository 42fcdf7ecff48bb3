// Stands in for the DevExpress.Internal namespace, which the code imports but takes nothing from.
namespace DevExpress.Internal
{
    internal static class NamespaceMarker { }
}
