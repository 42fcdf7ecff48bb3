// Stands in for DevExpress.XtraTreeList.CustomColumnSortEventArgs: lets a handler order two nodes by a column.
using System;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
namespace DevExpress.XtraTreeList
{
    public class CustomColumnSortEventArgs : EventArgs
    {
        public CustomColumnSortEventArgs(TreeListNode node1, TreeListNode node2, object nodeValue1, object nodeValue2, TreeListColumn column)
        {
            Node1 = node1;
            Node2 = node2;
            NodeValue1 = nodeValue1;
            NodeValue2 = nodeValue2;
            Column = column;
        }

        public TreeListNode Node1 { get; }
        public TreeListNode Node2 { get; }
        public object NodeValue1 { get; }
        public object NodeValue2 { get; }
        public TreeListColumn Column { get; }
        public int Result { get; set; }
        public System.Windows.Forms.SortOrder SortOrder { get; set; } = System.Windows.Forms.SortOrder.Ascending;
    }
}
