// Stands in for the DevExpress.XtraBars.Docking namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraBars.Docking
{
    internal static class NamespaceMarker { }
}
