// Stands in for the DevExpress.Utils.Diagnostics namespace, which the code imports but takes nothing from.
namespace DevExpress.Utils.Diagnostics
{
    internal static class NamespaceMarker { }
}
