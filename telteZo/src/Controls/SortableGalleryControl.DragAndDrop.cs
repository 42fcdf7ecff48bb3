using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.Gallery;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using System.Drawing;

namespace telteZo.Controls
{
    /// <summary>
    /// Same public hit-test and item-lookup wrappers as SortableGalleryControlGalleryViewInfo, but
    /// it accepts any GalleryControlGallery.
    /// </summary>
    public class DragAndDropGalleryControlGalleryViewInfo : GalleryControlGalleryViewInfo
    {
        public DragAndDropGalleryControlGalleryViewInfo(GalleryControlGallery gallery) : base(gallery) { }

        public new RibbonHitInfo CalcGalleryHitInfo(Point pt)
        {
            return CalcHitInfo(pt);
        }

        public new GalleryItemViewInfo GetGalleryItemInfo(GalleryItem item)
        {
            return GetItemInfo(item);
        }
    }

    /// <summary>
    /// Gallery that uses that view info but keeps the default painter, so no drop marks are drawn
    /// and hover is not suppressed.
    /// </summary>
    public class DragAndDropGalleryControlGallery : GalleryControlGallery
    {
        public DragAndDropGalleryControlGallery() : base() { }

        public DragAndDropGalleryControlGallery(GalleryControl galleryControl) : base(galleryControl) { }

        /// <summary>
        /// Typed as the base view info; cast it to DragAndDropGalleryControlGalleryViewInfo to
        /// reach the wrappers.
        /// </summary>
        public new GalleryControlGalleryViewInfo GalleryInfo
        {
            get { return (GalleryControlGalleryViewInfo)ViewInfo; }
        }

        /// <summary>
        /// Use a new GalleryControlGalleryViewInfo instead of the default GalleryControlGalleryViewInfo, that does not allow to calculate the hit info when the mouse leaving to GalleryControl
        /// </summary>
        /// <returns></returns>
        protected override BaseGalleryViewInfo CreateViewInfo()
        {
            return new DragAndDropGalleryControlGalleryViewInfo(this);
        }
    }
}
