// Stands in for DevExpress.XtraTreeList.CalcNodeDragImageIndexEventArgs: lets a handler choose the image shown while dragging over a node.
using System;
using System.Drawing;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
namespace DevExpress.XtraTreeList
{
    public class CalcNodeDragImageIndexEventArgs : EventArgs
    {
        public CalcNodeDragImageIndexEventArgs(TreeListNode node, Point ptClient, int imageIndex)
        {
            Node = node;
            PtClient = ptClient;
            ImageIndex = imageIndex;
        }

        public TreeListNode Node { get; }
        public Point PtClient { get; }
        public int ImageIndex { get; set; }
        public System.Windows.Forms.DragEventArgs DragArgs { get; set; }
    }
}
