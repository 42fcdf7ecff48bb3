// Stands in for DevExpress.XtraSplashScreen.OverlayWindowPainterBase: draws an overlay's content.
namespace DevExpress.XtraSplashScreen
{
    public abstract class OverlayWindowPainterBase
    {
        protected abstract void Draw(OverlayWindowCustomDrawContext context);

        internal void DrawOverlay(OverlayWindowCustomDrawContext context)
        {
            Draw(context);
            if (!context.Handled) context.DrawBackground();
        }
    }
}
