// Stands in for the OptionsFilter object of DevExpress.XtraTreeList.Columns.TreeListColumn (plain state).
namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumnFilter
    {
        public bool AllowFilter { get; set; } = true;
        public bool AllowAutoFilter { get; set; } = true;
        public AutoFilterCondition AutoFilterCondition { get; set; }
    }
}
