// Stands in for the DevExpress.XtraBars.Utils namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraBars.Utils
{
    internal static class NamespaceMarker { }
}
