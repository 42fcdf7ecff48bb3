// Stands in for DevExpress.XtraTreeList.HitInfoType.
namespace DevExpress.XtraTreeList
{
    public enum HitInfoType { None, Empty, Cell, Row, RowIndent, Button, StateImage, SelectImage, Column, ColumnEdge, RowIndicator }
}
