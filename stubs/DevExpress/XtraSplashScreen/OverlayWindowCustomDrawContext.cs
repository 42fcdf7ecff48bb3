// Stands in for DevExpress.XtraSplashScreen.OverlayWindowCustomDrawContext: where an overlay painter draws.
using System.Drawing;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraSplashScreen
{
    public class OverlayWindowCustomDrawContext
    {
        public OverlayWindowCustomDrawContext(GraphicsCache cache, Rectangle bounds)
        {
            DrawArgs = new OverlayWindowDrawArgs(cache, bounds);
        }

        public OverlayWindowDrawArgs DrawArgs { get; }
        public bool Handled { get; set; }

        /// <summary>Dims the covered area.</summary>
        public void DrawBackground()
        {
            using (var b = new SolidBrush(Color.FromArgb(128, Color.White))) DrawArgs.Cache.Graphics.FillRectangle(b, DrawArgs.Bounds);
        }
    }
}
