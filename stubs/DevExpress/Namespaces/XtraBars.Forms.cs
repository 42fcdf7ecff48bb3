// Stands in for the DevExpress.XtraBars.Forms namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraBars.Forms
{
    internal static class NamespaceMarker { }
}
