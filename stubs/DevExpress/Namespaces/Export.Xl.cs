// Stands in for the DevExpress.Export.Xl namespace, which the code imports but takes nothing from.
namespace DevExpress.Export.Xl
{
    internal static class NamespaceMarker { }
}
