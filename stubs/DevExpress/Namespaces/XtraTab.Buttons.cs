// Stands in for the DevExpress.XtraTab.Buttons namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraTab.Buttons
{
    internal static class NamespaceMarker { }
}
