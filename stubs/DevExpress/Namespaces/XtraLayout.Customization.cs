// Stands in for the DevExpress.XtraLayout.Customization namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraLayout.Customization
{
    internal static class NamespaceMarker { }
}
