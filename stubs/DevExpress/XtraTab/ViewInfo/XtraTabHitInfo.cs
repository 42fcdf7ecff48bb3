// Stands in for DevExpress.XtraTab.ViewInfo.XtraTabHitInfo: the tab page under a point.
using System.Drawing;

namespace DevExpress.XtraTab.ViewInfo
{
    public class XtraTabHitInfo
    {
        public XtraTabHitInfo(Point hitPoint, XtraTabPage page, XtraTabHitTest hitTest)
        {
            HitPoint = hitPoint;
            Page = page;
            HitTest = hitTest;
        }

        public Point HitPoint { get; }
        public XtraTabPage Page { get; }
        public XtraTabHitTest HitTest { get; }
    }
}
