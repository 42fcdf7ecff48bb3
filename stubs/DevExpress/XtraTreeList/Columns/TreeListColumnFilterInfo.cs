// Stands in for the FilterInfo object of DevExpress.XtraTreeList.Columns.TreeListColumn: the text typed in its filter row.
namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumnFilterInfo
    {
        public object AutoFilterRowValue { get; set; }
    }
}
