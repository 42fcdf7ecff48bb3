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

        /// <summary>The stand-in draws no auto-filter row, so it and its separator take no space.</summary>
        public Rectangle AutoFilterRow => Rectangle.Empty;
        public Rectangle TopRowSeparator => Rectangle.Empty;

        /// <summary>The strip beside the rows taken by the vertical scroll bar.</summary>
        public Rectangle BeyondScrollSquare { get; internal set; }

        /// <summary>The height of all shown rows.</summary>
        public int RowsTotalHeight { get; internal set; }
    }
}
