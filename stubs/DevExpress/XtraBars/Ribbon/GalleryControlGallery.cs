// Stands in for DevExpress.XtraBars.Ribbon.GalleryControlGallery: the gallery shown by a GalleryControl,
// with its layout (view info) and painter.
using DevExpress.XtraBars.Ribbon.Drawing;
using DevExpress.XtraBars.Ribbon.ViewInfo;

namespace DevExpress.XtraBars.Ribbon
{
    public class GalleryControlGallery : BaseGallery
    {
        private readonly GalleryControl galleryControl;
        private BaseGalleryViewInfo viewInfo;
        private GalleryControlPainter painter;

        public GalleryControlGallery() { }

        public GalleryControlGallery(GalleryControl galleryControl)
        {
            this.galleryControl = galleryControl;
        }

        public override GalleryControl GalleryControl => galleryControl;

        public BaseGalleryViewInfo ViewInfo => viewInfo ?? (viewInfo = CreateViewInfo());

        public GalleryControlGalleryViewInfo GalleryInfo => ViewInfo as GalleryControlGalleryViewInfo;

        public GalleryControlPainter Painter => painter ?? (painter = CreatePainter());

        protected virtual BaseGalleryViewInfo CreateViewInfo()
        {
            return new GalleryControlGalleryViewInfo(this);
        }

        protected virtual GalleryControlPainter CreatePainter()
        {
            return new GalleryControlGalleryPainter();
        }
    }
}
