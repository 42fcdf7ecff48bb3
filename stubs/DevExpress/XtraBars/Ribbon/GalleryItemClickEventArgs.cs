// Stands in for DevExpress.XtraBars.Ribbon.GalleryItemClickEventArgs: the clicked gallery item.
using System;

namespace DevExpress.XtraBars.Ribbon
{
    public class GalleryItemClickEventArgs : GalleryItemEventArgs
    {
        public GalleryItemClickEventArgs(GalleryItem item, BaseGallery gallery) : base(gallery, item)
        {
            Item = item;
            Gallery = gallery;
        }

        public GalleryItem Item { get; }
        public BaseGallery Gallery { get; }
    }
}
