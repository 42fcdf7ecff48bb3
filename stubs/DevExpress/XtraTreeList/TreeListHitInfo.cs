// Stands in for DevExpress.XtraTreeList.TreeListHitInfo: what lies under a point of a TreeList.
using System.Drawing;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class TreeListHitInfo
    {
        public TreeListHitInfo(Point mousePoint, TreeListNode node, TreeListColumn column, HitInfoType hitInfoType)
        {
            MousePoint = mousePoint;
            Node = node;
            Column = column;
            HitInfoType = hitInfoType;
        }

        public Point MousePoint { get; }
        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
        public HitInfoType HitInfoType { get; }
        public bool InRow => Node != null;
        public bool InRowCell => HitInfoType == HitInfoType.Cell;
    }
}
