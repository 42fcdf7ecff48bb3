// Stands in for DevExpress.XtraGrid.Views.Grid.GridOptionsEditForm (plain state).
namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsEditForm
    {
        public int EditFormColumnCount { get; set; } = 3;
    }
}
