// Stands in for DevExpress.XtraBars.Ribbon.Drawing.GalleryControlPainter: paints a gallery control's gallery.
using DevExpress.Utils.Drawing;
using DevExpress.XtraBars.Ribbon.ViewInfo;

namespace DevExpress.XtraBars.Ribbon.Drawing
{
    public class GalleryControlPainter
    {
        public virtual void Draw(GraphicsCache cache, ImageGalleryInfoArgs info) { }
    }
}
