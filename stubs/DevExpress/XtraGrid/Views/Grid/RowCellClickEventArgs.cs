// Stands in for DevExpress.XtraGrid.Views.Grid.RowCellClickEventArgs: a click on a cell.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class RowCellClickEventArgs : EventArgs
    {
        public RowCellClickEventArgs(int rowHandle, GridColumn column, MouseButtons button, int clicks, Point location, object cellValue)
        {
            RowHandle = rowHandle;
            Column = column;
            Button = button;
            Clicks = clicks;
            Location = location;
            CellValue = cellValue;
        }

        public int RowHandle { get; }
        public GridColumn Column { get; }
        public MouseButtons Button { get; }
        public int Clicks { get; }
        public Point Location { get; }
        public object CellValue { get; }
        public bool Handled { get; set; }
    }
}
