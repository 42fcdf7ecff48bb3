// Stands in for the DevExpress.Utils.Win.Hook namespace, which the code imports but takes nothing from.
namespace DevExpress.Utils.Win.Hook
{
    internal static class NamespaceMarker { }
}
