// Stands in for the DevExpress.XtraBars.Alerter namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraBars.Alerter
{
    internal static class NamespaceMarker { }
}
