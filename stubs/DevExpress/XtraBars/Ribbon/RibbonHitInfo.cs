// Stands in for DevExpress.XtraBars.Ribbon.RibbonHitInfo: what lies under a point of a gallery.
using System.Drawing;

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonHitInfo
    {
        public RibbonHitInfo(Point hitPoint, GalleryItem galleryItem, GalleryItemGroup galleryItemGroup)
        {
            HitPoint = hitPoint;
            GalleryItem = galleryItem;
            GalleryItemGroup = galleryItemGroup;
        }

        public Point HitPoint { get; }
        public GalleryItem GalleryItem { get; }
        public GalleryItemGroup GalleryItemGroup { get; }
        public bool InGalleryItem => GalleryItem != null;
    }
}
