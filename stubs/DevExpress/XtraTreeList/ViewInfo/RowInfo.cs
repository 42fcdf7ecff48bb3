// Stands in for DevExpress.XtraTreeList.ViewInfo.RowInfo: one shown row of a TreeList.
using System.Drawing;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.ViewInfo
{
    public class RowInfo
    {
        public RowInfo(TreeListNode node, Rectangle bounds)
        {
            Node = node;
            Bounds = bounds;
        }

        public TreeListNode Node { get; }
        public Rectangle Bounds { get; }
    }
}
