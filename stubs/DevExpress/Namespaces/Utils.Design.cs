// Stands in for the DevExpress.Utils.Design namespace, which the code imports but takes nothing from.
namespace DevExpress.Utils.Design
{
    internal static class NamespaceMarker { }
}
