// Stands in for DevExpress.XtraGrid.Views.Grid.ColumnHeaderCustomDrawEventArgs: a column header about to be drawn.
using System;
using System.Drawing;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class ColumnHeaderCustomDrawEventArgs : EventArgs
    {
        public ColumnHeaderCustomDrawEventArgs(GraphicsCache cache, GridColumn column, HeaderObjectInfoArgs info)
        {
            Cache = cache;
            Column = column;
            Info = info;
        }

        public GraphicsCache Cache { get; }
        public Graphics Graphics => Cache.Graphics;
        public GridColumn Column { get; }
        public HeaderObjectInfoArgs Info { get; }
        public Rectangle Bounds => Info.Bounds;
        public ObjectPainter Painter { get; } = new ObjectPainter();
        public bool Handled { get; set; }
    }
}
