// Stands in for the DevExpress.XtraTab.Registrator namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraTab.Registrator
{
    internal static class NamespaceMarker { }
}
