// Stands in for DevExpress.XtraBars.Ribbon.GalleryItemEventHandler.
namespace DevExpress.XtraBars.Ribbon
{
    public delegate void GalleryItemEventHandler(object sender, GalleryItemEventArgs e);
}
