// Stands in for the DevExpress.Utils.Svg namespace, which the code imports but takes nothing from.
namespace DevExpress.Utils.Svg
{
    internal static class NamespaceMarker { }
}
