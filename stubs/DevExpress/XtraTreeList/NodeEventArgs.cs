// Stands in for DevExpress.XtraTreeList.NodeEventArgs: a node.
using System;
using DevExpress.XtraTreeList.Nodes;
namespace DevExpress.XtraTreeList
{
    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node)
        {
            Node = node;
        }

        public TreeListNode Node { get; }
    }
}
