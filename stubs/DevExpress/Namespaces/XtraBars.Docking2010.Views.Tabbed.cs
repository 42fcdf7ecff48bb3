// Stands in for the DevExpress.XtraBars.Docking2010.Views.Tabbed namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraBars.Docking2010.Views.Tabbed
{
    internal static class NamespaceMarker { }
}
