// Stands in for DevExpress.XtraTab.ViewInfo.BaseTabPageViewInfo: where one page header is.
using System.Drawing;

namespace DevExpress.XtraTab.ViewInfo
{
    public class BaseTabPageViewInfo
    {
        public BaseTabPageViewInfo(XtraTabPage page, Rectangle bounds)
        {
            Page = page;
            Bounds = bounds;
        }

        public XtraTabPage Page { get; }
        public Rectangle Bounds { get; }
    }
}
