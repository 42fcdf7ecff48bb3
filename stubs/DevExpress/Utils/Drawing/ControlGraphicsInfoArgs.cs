// Stands in for DevExpress.Utils.Drawing.ControlGraphicsInfoArgs: what an editor painter draws, and where.
using System.Drawing;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.Utils.Drawing
{
    public class ControlGraphicsInfoArgs
    {
        public ControlGraphicsInfoArgs(BaseStyleControlViewInfo viewInfo, GraphicsCache cache, Rectangle bounds)
        {
            ViewInfo = viewInfo;
            Cache = cache;
            Bounds = bounds;
        }

        public BaseStyleControlViewInfo ViewInfo { get; }
        public GraphicsCache Cache { get; }
        public Graphics Graphics => Cache.Graphics;
        public Rectangle Bounds { get; }
    }
}
