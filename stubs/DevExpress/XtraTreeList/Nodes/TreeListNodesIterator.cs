// Stands in for DevExpress.XtraTreeList.Nodes.TreeListNodesIterator: visits the nodes of a TreeList, parents first.
using System;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNodesIterator
    {
        private readonly TreeList treeList;

        internal TreeListNodesIterator(TreeList treeList)
        {
            this.treeList = treeList;
        }

        public void DoOperation(TreeListOperation operation)
        {
            foreach (var n in treeList.Nodes) Visit(n, operation);
        }

        public void DoOperation(Action<TreeListNode> operation)
        {
            foreach (var n in treeList.AllNodes()) operation(n);
        }

        /// <summary>
        /// CanContinueIteration is never asked, so the walk never stops early, unlike DevExpress.
        /// </summary>
        private static void Visit(TreeListNode node, TreeListOperation operation)
        {
            operation.Execute(node);
            if (operation.NeedsVisitChildren(node)) foreach (var c in node.Nodes) Visit(c, operation);
        }
    }
}
