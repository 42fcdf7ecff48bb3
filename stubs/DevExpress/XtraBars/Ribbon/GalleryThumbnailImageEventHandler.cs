// Stands in for DevExpress.XtraBars.Ribbon.GalleryThumbnailImageEventHandler.
namespace DevExpress.XtraBars.Ribbon
{
    public delegate void GalleryThumbnailImageEventHandler(object sender, GalleryThumbnailImageEventArgs e);
}
