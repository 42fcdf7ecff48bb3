// Stands in for DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode: whether a multiple selection takes rows or cells.
namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GridMultiSelectMode { RowSelect, CellSelect, CheckBoxRowSelect }
}
