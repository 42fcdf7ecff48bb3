// Stands in for DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo: what lies under a point of a GridView.
using System.Drawing;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridHitInfo
    {
        public GridHitInfo(Point hitPoint, int rowHandle, GridColumn column, bool inColumnHeader)
        {
            HitPoint = hitPoint;
            RowHandle = rowHandle;
            Column = column;
            InColumn = inColumnHeader;
        }

        public Point HitPoint { get; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public bool InColumn { get; }
        public bool InColumnPanel => InColumn;
        public bool InRow => RowHandle >= 0;
        public bool InRowCell => RowHandle >= 0 && Column != null;
        public bool InDataRow => InRow;
        public bool IsValid => true;
    }
}
