// Stands in for the DevExpress.XtraLayout.Resizing namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraLayout.Resizing
{
    internal static class NamespaceMarker { }
}
