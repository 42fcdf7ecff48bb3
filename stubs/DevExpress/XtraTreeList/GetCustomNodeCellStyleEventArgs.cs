// Stands in for DevExpress.XtraTreeList.GetCustomNodeCellStyleEventArgs: lets a handler change how a cell looks.
using System;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
namespace DevExpress.XtraTreeList
{
    public class GetCustomNodeCellStyleEventArgs : EventArgs
    {
        public GetCustomNodeCellStyleEventArgs(TreeListNode node, TreeListColumn column)
        {
            Node = node;
            Column = column;
        }

        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }
}
