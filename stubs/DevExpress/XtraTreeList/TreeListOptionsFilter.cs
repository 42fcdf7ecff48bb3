// Stands in for the OptionsFilter object of DevExpress.XtraTreeList.TreeList (plain state).
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsFilter
    {
        public DefaultBoolean AllowAutoFilterConditionChange { get; set; } = DefaultBoolean.Default;
        public FilterEditorViewMode DefaultFilterEditorView { get; set; } = FilterEditorViewMode.Visual;
    }
}
