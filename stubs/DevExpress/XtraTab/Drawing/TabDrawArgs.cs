// Stands in for DevExpress.XtraTab.Drawing.TabDrawArgs: what a tab painter draws on.
using System.Drawing;
using DevExpress.Utils.Drawing;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab.Drawing
{
    public class TabDrawArgs
    {
        public TabDrawArgs(GraphicsCache cache, BaseTabControlViewInfo viewInfo, Rectangle bounds)
        {
            Cache = cache;
            ViewInfo = viewInfo;
            Bounds = bounds;
        }

        public GraphicsCache Cache { get; }
        public Graphics Graphics => Cache.Graphics;
        public BaseTabControlViewInfo ViewInfo { get; }
        public Rectangle Bounds { get; }
    }
}
