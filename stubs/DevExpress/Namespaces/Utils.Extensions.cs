// Stands in for the DevExpress.Utils.Extensions namespace, which the code imports but takes nothing from.
namespace DevExpress.Utils.Extensions
{
    internal static class NamespaceMarker { }
}
