// Stands in for DevExpress.XtraGrid.Views.Grid.GridMenuType.
namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GridMenuType { User, Column, Group, Summary, Row }
}
