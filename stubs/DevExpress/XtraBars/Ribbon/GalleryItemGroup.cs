// Stands in for DevExpress.XtraBars.Ribbon.GalleryItemGroup: a captioned group of gallery items.
using DevExpress.XtraBars.Ribbon.Gallery;

namespace DevExpress.XtraBars.Ribbon
{
    public class GalleryItemGroup
    {
        public GalleryItemGroup()
        {
            Items = new GalleryItemCollection(this);
        }

        public string Caption { get; set; } = "";
        public bool Visible { get; set; } = true;
        public object Tag { get; set; }
        public GalleryItemCollection Items { get; }
        public BaseGallery Gallery { get; internal set; }
    }
}
