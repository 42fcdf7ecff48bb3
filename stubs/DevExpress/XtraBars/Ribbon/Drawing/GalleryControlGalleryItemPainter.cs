// Stands in for DevExpress.XtraBars.Ribbon.Drawing.GalleryControlGalleryItemPainter: the item painter of a gallery control.
namespace DevExpress.XtraBars.Ribbon.Drawing
{
    public class GalleryControlGalleryItemPainter : GalleryItemPainter { }
}
