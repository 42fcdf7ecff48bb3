// Stands in for DevExpress.XtraTreeList.CustomDrawNodeCellEventArgs: a cell about to be drawn; a handler may draw it itself.
using System;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
namespace DevExpress.XtraTreeList
{
    public class CustomDrawNodeCellEventArgs : EventArgs
    {
        public CustomDrawNodeCellEventArgs(GraphicsCache cache, Rectangle bounds, TreeListNode node, TreeListColumn column, object cellValue, string cellText)
        {
            Cache = cache;
            Bounds = bounds;
            Node = node;
            Column = column;
            CellValue = cellValue;
            CellText = cellText;
        }

        public GraphicsCache Cache { get; }
        public Graphics Graphics => Cache.Graphics;
        public Rectangle Bounds { get; }
        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
        public object CellValue { get; }
        public string CellText { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool Handled { get; set; }

        /// <summary>The view info of the cell's text editor.</summary>
        public DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo EditViewInfo => editViewInfo ?? (editViewInfo = new DevExpress.XtraEditors.ViewInfo.TextEditViewInfo(null) { EditValue = CellValue, Bounds = Bounds });
        private DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo editViewInfo;
    }
}
