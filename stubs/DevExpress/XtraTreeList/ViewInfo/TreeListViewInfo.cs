// Stands in for DevExpress.XtraTreeList.ViewInfo.TreeListViewInfo: where the rows of a TreeList are shown.
using System.Drawing;

namespace DevExpress.XtraTreeList.ViewInfo
{
    public class TreeListViewInfo
    {
        private readonly TreeList treeList;

        public TreeListViewInfo(TreeList treeList)
        {
            this.treeList = treeList;
        }

        public TreeListViewRects ViewRects => new TreeListViewRects(treeList.ClientRectangle)
        {
            BeyondScrollSquare = new Rectangle(treeList.ClientRectangle.Right, 0, treeList.Width - treeList.ClientRectangle.Width, treeList.ClientRectangle.Height),
            RowsTotalHeight = treeList.VisibleNodesCount * treeList.ItemHeight
        };

        public TreeListRowsInfo RowsInfo => new TreeListRowsInfo(treeList);

        public RowInfo GetRowInfoByPoint(Point pt)
        {
            foreach (var r in RowsInfo.Rows) if (r.Bounds.Contains(pt)) return r;
            return null;
        }

        /// <summary>
        /// Does nothing here; DevExpress recalculates the layout.
        /// </summary>
        public void CalcViewInfo() { }

        private DragScrollInfo dragInfo = new DragScrollInfo();

        public ColumnsInfo ColumnsInfo => new ColumnsInfo(treeList);
    }
}
