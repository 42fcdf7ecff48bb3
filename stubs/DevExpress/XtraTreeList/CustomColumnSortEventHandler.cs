// Stands in for DevExpress.XtraTreeList.CustomColumnSortEventHandler.
namespace DevExpress.XtraTreeList
{
    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);
}
