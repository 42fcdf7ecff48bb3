// Stands in for DevExpress.XtraTreeList.CellValueChangedEventArgs: a cell whose value changed.
using System;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
namespace DevExpress.XtraTreeList
{
    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(TreeListNode node, TreeListColumn column, object value, object oldValue)
        {
            Node = node;
            Column = column;
            Value = value;
            OldValue = oldValue;
        }

        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
        public object Value { get; }
        public object OldValue { get; }
    }
}
