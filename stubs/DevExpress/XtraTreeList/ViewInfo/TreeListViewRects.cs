// Stands in for the ViewRects object of DevExpress.XtraTreeList.ViewInfo.TreeListViewInfo.
using System.Drawing;

namespace DevExpress.XtraTreeList.ViewInfo
{
    public class TreeListViewRects
    {
        public TreeListViewRects(Rectangle client)
        {
            Client = client;
        }

        public Rectangle Client { get; }

        /// <summary>The square where the scroll bars meet (none here: the tree's scroll bars are its own).</summary>
        public Rectangle BeyondScrollSquare => Rectangle.Empty;
    }
}
