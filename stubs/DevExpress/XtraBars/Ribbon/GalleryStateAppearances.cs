// Stands in for the per-state appearances of gallery item text.
using DevExpress.Utils;

namespace DevExpress.XtraBars.Ribbon
{
    public class GalleryStateAppearances
    {
        public AppearanceObject Normal { get; } = new AppearanceObject();
        public AppearanceObject Hovered { get; } = new AppearanceObject();
        public AppearanceObject Pressed { get; } = new AppearanceObject();
    }
}
