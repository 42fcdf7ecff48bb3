// Stands in for DevExpress.XtraTreeList.GetNodeDisplayValueEventArgs: lets a handler choose the value shown in a cell.
using System;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
namespace DevExpress.XtraTreeList
{
    public class GetNodeDisplayValueEventArgs : EventArgs
    {
        public GetNodeDisplayValueEventArgs(TreeListNode node, TreeListColumn column, object value)
        {
            Node = node;
            Column = column;
            Value = value;
        }

        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
        public object Value { get; set; }
    }
}
