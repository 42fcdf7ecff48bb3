// Stands in for DevExpress.XtraGrid.Views.Grid.RowCellClickEventHandler.
namespace DevExpress.XtraGrid.Views.Grid
{
    public delegate void RowCellClickEventHandler(object sender, RowCellClickEventArgs e);
}
