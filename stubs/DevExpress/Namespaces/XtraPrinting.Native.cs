// Stands in for the DevExpress.XtraPrinting.Native namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraPrinting.Native
{
    internal static class NamespaceMarker { }
}
