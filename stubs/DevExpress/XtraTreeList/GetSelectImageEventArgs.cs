// Stands in for DevExpress.XtraTreeList.GetSelectImageEventArgs: lets a handler choose a node's image.
using System;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
namespace DevExpress.XtraTreeList
{
    public class GetSelectImageEventArgs : EventArgs
    {
        public GetSelectImageEventArgs(TreeListNode node, bool focusedNode)
        {
            Node = node;
            FocusedNode = focusedNode;
        }

        public TreeListNode Node { get; }
        public bool FocusedNode { get; }
        public int NodeImageIndex { get; set; } = -1;
    }
}
