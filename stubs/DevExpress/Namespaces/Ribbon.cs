// Stands in for the DevExpress.Ribbon namespace, which the code imports but takes nothing from.
namespace DevExpress.Ribbon
{
    internal static class NamespaceMarker { }
}
