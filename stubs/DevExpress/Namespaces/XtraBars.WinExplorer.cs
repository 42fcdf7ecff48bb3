// Stands in for the DevExpress.XtraBars.WinExplorer namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraBars.WinExplorer
{
    internal static class NamespaceMarker { }
}
