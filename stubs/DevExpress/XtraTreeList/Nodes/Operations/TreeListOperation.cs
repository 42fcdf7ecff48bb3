// Stands in for DevExpress.XtraTreeList.Nodes.Operations.TreeListOperation: work done on every node a TreeList visits.
namespace DevExpress.XtraTreeList.Nodes.Operations
{
    public abstract class TreeListOperation
    {
        public abstract void Execute(TreeListNode node);

        /// <summary>Whether the children of the node are visited too.</summary>
        public virtual bool NeedsVisitChildren(TreeListNode node) => true;
    }
}
