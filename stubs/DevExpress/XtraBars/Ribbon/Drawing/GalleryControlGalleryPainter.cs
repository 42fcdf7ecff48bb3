// Stands in for DevExpress.XtraBars.Ribbon.Drawing.GalleryControlGalleryPainter: paints each group through a group painter.
using DevExpress.Utils.Drawing;
using DevExpress.XtraBars.Ribbon.ViewInfo;

namespace DevExpress.XtraBars.Ribbon.Drawing
{
    public class GalleryControlGalleryPainter : GalleryControlPainter
    {
        private GalleryItemGroupPainter groupPainter;

        public GalleryItemGroupPainter GroupPainter
        {
            get
            {
                if (groupPainter == null)
                {
                    groupPainter = CreateGroupPainter();
                    groupPainter.ItemPainter = CreateItemPainter();
                }
                return groupPainter;
            }
        }

        protected virtual GalleryItemGroupPainter CreateGroupPainter()
        {
            return new GalleryControlItemGroupPainter();
        }

        protected virtual GalleryItemPainter CreateItemPainter()
        {
            return new GalleryControlGalleryItemPainter();
        }

        public override void Draw(GraphicsCache cache, ImageGalleryInfoArgs info)
        {
            foreach (var g in info.ViewInfo.Groups) GroupPainter.Draw(cache, g, info);
        }
    }
}
