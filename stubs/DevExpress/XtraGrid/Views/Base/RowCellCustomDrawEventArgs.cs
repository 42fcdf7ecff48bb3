// Stands in for DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs: a cell about to be drawn; a handler may draw it itself.
using System;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    public class RowCellCustomDrawEventArgs : EventArgs
    {
        public RowCellCustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, int rowHandle, GridColumn column, object cellValue, string displayText)
        {
            Cache = cache;
            Bounds = bounds;
            RowHandle = rowHandle;
            Column = column;
            CellValue = cellValue;
            DisplayText = displayText;
        }

        public GraphicsCache Cache { get; }
        public Graphics Graphics => Cache.Graphics;
        public Rectangle Bounds { get; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object CellValue { get; }
        public string DisplayText { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool Handled { get; set; }

        /// <summary>Draws the cell the usual way (background and text) and marks it drawn.</summary>
        public void DefaultDraw()
        {
            using (var b = new SolidBrush(Appearance.BackColor.IsEmpty ? SystemColors.Window : Appearance.BackColor)) Graphics.FillRectangle(b, Bounds);
            System.Windows.Forms.TextRenderer.DrawText(Graphics, DisplayText, Appearance.Font, Bounds, Appearance.ForeColor.IsEmpty ? SystemColors.WindowText : Appearance.ForeColor,
                System.Windows.Forms.TextFormatFlags.VerticalCenter | System.Windows.Forms.TextFormatFlags.Left);
            Handled = true;
        }

        /// <summary>The cell and, for a button editor, the view info of its buttons.</summary>
        public object Cell => cell ?? (cell = new DevExpress.XtraGrid.Views.Grid.ViewInfo.GridCellInfo(RowHandle, Column,
            Column?.ColumnEdit is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit b ? new DevExpress.XtraEditors.ViewInfo.ButtonEditViewInfo(b) { EditValue = CellValue } : null));
        private object cell;
    }
}
