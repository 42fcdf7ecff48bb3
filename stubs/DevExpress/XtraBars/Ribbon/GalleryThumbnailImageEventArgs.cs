// Stands in for DevExpress.XtraBars.Ribbon.GalleryThumbnailImageEventArgs: a gallery item whose thumbnail image is asked for.
using System;
namespace DevExpress.XtraBars.Ribbon
{
    public class GalleryThumbnailImageEventArgs : EventArgs
    {
        public GalleryThumbnailImageEventArgs(GalleryItem item, System.Drawing.Size desiredThumbnailSize)
        {
            Item = item;
            DesiredThumbnailSize = desiredThumbnailSize;
        }

        public GalleryItem Item { get; }
        public System.Drawing.Size DesiredThumbnailSize { get; }
        public System.Drawing.Image ThumbnailImage { get; set; }
    }
}
