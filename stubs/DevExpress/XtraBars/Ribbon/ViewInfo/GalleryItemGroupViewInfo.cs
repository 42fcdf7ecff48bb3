// Stands in for DevExpress.XtraBars.Ribbon.ViewInfo.GalleryItemGroupViewInfo: where a gallery group and its items are.
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.XtraBars.Ribbon.ViewInfo
{
    public class GalleryItemGroupViewInfo
    {
        public GalleryItemGroupViewInfo(BaseGallery gallery, GalleryItemGroup group)
        {
            Gallery = gallery;
            Group = group;
        }

        public BaseGallery Gallery { get; }
        public GalleryItemGroup Group { get; }
        public Rectangle Bounds { get; set; }
        public Rectangle CaptionBounds { get; set; }
        public List<GalleryItemViewInfo> Items { get; } = new List<GalleryItemViewInfo>();
    }
}
