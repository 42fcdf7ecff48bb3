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
    }
}
