// Stands in for DevExpress.XtraTreeList.DrawFocusRectStyle.
namespace DevExpress.XtraTreeList
{
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }
}
