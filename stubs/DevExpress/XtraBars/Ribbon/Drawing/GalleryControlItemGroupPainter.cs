// Stands in for DevExpress.XtraBars.Ribbon.Drawing.GalleryControlItemGroupPainter: the group painter of a gallery control.
namespace DevExpress.XtraBars.Ribbon.Drawing
{
    public class GalleryControlItemGroupPainter : GalleryItemGroupPainter { }
}
