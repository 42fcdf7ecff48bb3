// Stands in for DevExpress.XtraBars.Ribbon.GalleryItemEventArgs: a gallery item a gallery event is about.
using System;
namespace DevExpress.XtraBars.Ribbon
{
    public class GalleryItemEventArgs : EventArgs
    {
        public GalleryItemEventArgs(BaseGallery gallery, GalleryItem item)
        {
            Gallery = gallery;
            Item = item;
        }

        public BaseGallery Gallery { get; }
        public GalleryItem Item { get; }
    }
}
