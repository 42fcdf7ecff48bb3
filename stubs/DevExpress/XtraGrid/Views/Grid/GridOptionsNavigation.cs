// Stands in for DevExpress.XtraGrid.Views.Grid.GridOptionsNavigation (plain state).
namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsNavigation
    {
        public bool AutoFocusNewRow { get; set; }
        public bool EnterMoveNextColumn { get; set; }
    }
}
