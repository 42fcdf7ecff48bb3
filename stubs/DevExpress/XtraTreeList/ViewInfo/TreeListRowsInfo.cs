// Stands in for the RowsInfo object of DevExpress.XtraTreeList.ViewInfo.TreeListViewInfo: the rows in view.
using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.ViewInfo
{
    public class TreeListRowsInfo
    {
        internal TreeListRowsInfo(TreeList treeList)
        {
            var client = treeList.ClientRectangle;
            for (var t = treeList.TopNode; t != null; t = t.NextVisibleNode)
            {
                var b = new Rectangle(client.Left, t.Bounds.Top, client.Width, treeList.ItemHeight);
                if (b.Top > client.Bottom) break;
                Rows.Add(new RowInfo((TreeListNode)t.Tag, b));
            }
        }

        public List<RowInfo> Rows { get; } = new List<RowInfo>();
        public int Count => Rows.Count;

        public RowInfo this[TreeListNode node] => Rows.Find(r => r.Node == node);
    }
}
