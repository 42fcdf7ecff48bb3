// Stands in for DevExpress.XtraBars.Ribbon.ViewInfo.GalleryControlGalleryViewInfo: the layout of a GalleryControl's gallery.
namespace DevExpress.XtraBars.Ribbon.ViewInfo
{
    public class GalleryControlGalleryViewInfo : BaseGalleryViewInfo
    {
        public GalleryControlGalleryViewInfo(GalleryControlGallery gallery) : base(gallery) { }
    }
}
