// Stands in for DevExpress.XtraBars.Ribbon.ViewInfo.GalleryItemViewInfo: where one gallery item is.
using System.Drawing;

namespace DevExpress.XtraBars.Ribbon.ViewInfo
{
    public class GalleryItemViewInfo
    {
        public GalleryItemViewInfo(BaseGallery gallery, GalleryItemGroupViewInfo groupInfo, GalleryItem item, Rectangle bounds, Rectangle imageBounds)
        {
            Gallery = gallery;
            GroupInfo = groupInfo;
            Item = item;
            Bounds = bounds;
            ImageBounds = imageBounds;
        }

        public BaseGallery Gallery { get; }
        public GalleryItemGroupViewInfo GroupInfo { get; }
        public GalleryItem Item { get; }
        public Rectangle Bounds { get; }
        public Rectangle ImageBounds { get; }
    }
}
