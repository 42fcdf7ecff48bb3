// Stands in for the DevExpress.Utils.Text namespace, which the code imports but takes nothing from.
namespace DevExpress.Utils.Text
{
    internal static class NamespaceMarker { }
}
