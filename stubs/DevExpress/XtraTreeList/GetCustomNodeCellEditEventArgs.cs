// Stands in for DevExpress.XtraTreeList.GetCustomNodeCellEditEventArgs: lets a handler choose the editor of a cell.
using System;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
namespace DevExpress.XtraTreeList
{
    public class GetCustomNodeCellEditEventArgs : EventArgs
    {
        public GetCustomNodeCellEditEventArgs(TreeListNode node, TreeListColumn column, RepositoryItem repositoryItem)
        {
            Node = node;
            Column = column;
            RepositoryItem = repositoryItem;
        }

        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
        public RepositoryItem RepositoryItem { get; set; }
    }
}
