// Stands in for the DevExpress.Utils.Html namespace, which the code imports but takes nothing from.
namespace DevExpress.Utils.Html
{
    internal static class NamespaceMarker { }
}
