// Stands in for the DevExpress.XtraBars.Helpers namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraBars.Helpers
{
    internal static class NamespaceMarker { }
}
