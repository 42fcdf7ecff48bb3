// Stands in for DevExpress.XtraGrid.Views.Grid.GridOptionsDetail (plain state).
namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsDetail
    {
        public bool EnableMasterViewMode { get; set; } = true;
    }
}
