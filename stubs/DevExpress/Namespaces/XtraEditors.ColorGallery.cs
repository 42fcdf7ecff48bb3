// Stands in for the DevExpress.XtraEditors.ColorGallery namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraEditors.ColorGallery
{
    internal static class NamespaceMarker { }
}
