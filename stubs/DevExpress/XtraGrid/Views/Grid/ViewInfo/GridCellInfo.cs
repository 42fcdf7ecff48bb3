// Stands in for DevExpress.XtraGrid.Views.Grid.ViewInfo.GridCellInfo: a grid cell and the view info of its editor.
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridCellInfo
    {
        public GridCellInfo(int rowHandle, GridColumn column, BaseEditViewInfo viewInfo)
        {
            RowHandle = rowHandle;
            Column = column;
            ViewInfo = viewInfo;
        }

        public int RowHandle { get; }
        public GridColumn Column { get; }
        public BaseEditViewInfo ViewInfo { get; }
    }
}
