// Stands in for the OptionsFilter object of DevExpress.XtraTreeList.TreeList (plain state).
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsFilter
    {
        public bool AllowFilterEditor { get; set; } = true;
        public bool ShowAllValuesInFilterPopup { get; set; }
        public DefaultBoolean AllowAutoFilterConditionChange { get; set; }
        public FilterEditorViewMode DefaultFilterEditorView { get; set; }
    }
}
