// Stands in for DevExpress.XtraEditors.FilterEditorViewMode.
namespace DevExpress.XtraEditors
{
    public enum FilterEditorViewMode { Visual, Text, VisualAndText, TextAndVisual }
}
