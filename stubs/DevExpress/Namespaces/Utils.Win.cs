// Stands in for the DevExpress.Utils.Win namespace, which the code imports but takes nothing from.
namespace DevExpress.Utils.Win
{
    internal static class NamespaceMarker { }
}
