// Stands in for the DrawArgs object of DevExpress.XtraSplashScreen.OverlayWindowCustomDrawContext.
using System.Drawing;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraSplashScreen
{
    public class OverlayWindowDrawArgs
    {
        public OverlayWindowDrawArgs(GraphicsCache cache, Rectangle bounds)
        {
            Cache = cache;
            Bounds = bounds;
        }

        public GraphicsCache Cache { get; }
        public Rectangle Bounds { get; }
    }
}
