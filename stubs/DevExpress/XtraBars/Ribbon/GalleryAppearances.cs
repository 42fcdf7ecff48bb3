// Stands in for the Appearance object of a DevExpress gallery.
namespace DevExpress.XtraBars.Ribbon
{
    public class GalleryAppearances
    {
        public GalleryStateAppearances ItemCaptionAppearance { get; } = new GalleryStateAppearances();
        public GalleryStateAppearances ItemDescriptionAppearance { get; } = new GalleryStateAppearances();
    }
}
