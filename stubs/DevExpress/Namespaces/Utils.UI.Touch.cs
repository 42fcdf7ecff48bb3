// Stands in for the DevExpress.Utils.UI.Touch namespace, which the code imports but takes nothing from.
namespace DevExpress.Utils.UI.Touch
{
    internal static class NamespaceMarker { }
}
