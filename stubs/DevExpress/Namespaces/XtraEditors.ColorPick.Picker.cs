// Stands in for the DevExpress.XtraEditors.ColorPick.Picker namespace, which the code imports but takes nothing from.
namespace DevExpress.XtraEditors.ColorPick.Picker
{
    internal static class NamespaceMarker { }
}
