// Stands in for DevExpress.XtraTreeList.ViewInfo.TreeListCellToolTipInfo: the cell a tooltip belongs to.
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.ViewInfo
{
    public class TreeListCellToolTipInfo
    {
        public TreeListCellToolTipInfo(TreeListNode node, TreeListColumn column, object obj)
        {
            Node = node;
            Column = column;
            Object = obj;
        }

        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
        public object Object { get; }

        public override bool Equals(object obj) => obj is TreeListCellToolTipInfo o && o.Node == Node && o.Column == Column;
        public override int GetHashCode() => (Node?.GetHashCode() ?? 0) ^ (Column?.GetHashCode() ?? 0);
    }
}
