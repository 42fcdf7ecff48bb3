using DevExpress.Utils.Drawing;
using DevExpress.XtraBars.Painters;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.Drawing;
using DevExpress.XtraBars.Ribbon.Gallery;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using DevExpress.XtraBars.Styles;
using telteZo.Core;
using System.Drawing;
using System.Windows.Forms;

namespace telteZo.Controls
{
    /// <summary>
    /// Gallery that plugs in the sortable view info and painter. When DisableItemHover is set,
    /// items in the plain Hot state are drawn as Normal.
    /// </summary>
    public class SortableGalleryControlGallery : GalleryControlGallery
    {
        public bool DisableItemHover { get; set; }

        public SortableGalleryControlGallery() : base() { }

        public SortableGalleryControlGallery(SortableGalleryControl galleryControl) : base(galleryControl) { }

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
            return new SortableGalleryControlGalleryViewInfo(this);
        }

        /// <summary>
        /// Use a new GalleryControlGalleryPainter instead of the default GalleryControlGalleryPainter, to draw drop marks and suppress item hover
        /// </summary>
        /// <returns></returns>
        protected override DevExpress.XtraBars.Ribbon.Drawing.GalleryControlPainter CreatePainter()
        {
            return new SortableGalleryControlGalleryPainter();
        }
    }

    public class SortableGalleryControlGalleryViewInfo : GalleryControlGalleryViewInfo
    {
        public SortableGalleryControlGalleryViewInfo(SortableGalleryControlGallery gallery) : base(gallery) { }

        /// <summary>
        /// Exposes the protected hit test so the control can hit-test items while a drag is in
        /// progress.
        /// </summary>
        public new RibbonHitInfo CalcGalleryHitInfo(Point pt)
        {
            return CalcHitInfo(pt);
        }

        /// <summary>
        /// Exposes the protected item lookup so the control can get the layout of a given item.
        /// </summary>
        public new GalleryItemViewInfo GetGalleryItemInfo(GalleryItem item)
        {
            return GetItemInfo(item);
        }
    }

    public class SortableGalleryControlGalleryPainter : GalleryControlGalleryPainter
    {
        /// <summary>
        /// Use a new GalleryItemGroupPainter instead of the default GalleryItemGroupPainter, to be able to draw GalleryItemDropMark
        /// </summary>
        /// <returns></returns>
        protected override GalleryItemGroupPainter CreateGroupPainter()
        {
            return new SortableGalleryItemGroupPainter();
        }

        protected override GalleryItemPainter CreateItemPainter()
        {
            return new SortableGalleryControlGalleryItemPainter();
        }
    }

    public class SortableGalleryItemGroupPainter : GalleryControlItemGroupPainter
    {
        public override void Draw(GraphicsCache cache, GalleryItemGroupViewInfo viewInfo, ImageGalleryInfoArgs gi)
        {
            // Draw all items of the gallery
            base.Draw(cache, viewInfo, gi);

            // If no gallery control present or it has no valid drop target, do nothing
            SortableGalleryControl sortableGalleryControl = (SortableGalleryControl)viewInfo.Gallery.GalleryControl;
            // The cast requires the hosting control to be a SortableGalleryControl; any other type
            // throws InvalidCastException. The mark is drawn only while a drag is over a valid
            // target.
            if (sortableGalleryControl == null || !sortableGalleryControl.HasValidDropTarget)
                return;

            // Calculate the mouse position within the control
            Point mousePoint = sortableGalleryControl.PointToClient(Control.MousePosition);
            foreach (GalleryItemViewInfo checkItem in viewInfo.Items)
            {
                // Draw the item drop mark if the mouse is over the item
                if (checkItem.Bounds.Contains(mousePoint))
                {
                    // The mark is always placed After the hovered item, using the control's
                    // current paint style.
                    SortablePrimitivesPainter sortablePainter = new SortablePrimitivesPainter(sortableGalleryControl.GetController().PaintStyle);
                    sortablePainter.DrawGalleryItemDropMark(cache.Graphics, checkItem, DevExpress.XtraBars.ViewInfo.LinkDropTargetEnum.After);
                }
            }
        }
    }

    public class SortableGalleryControlGalleryItemPainter : GalleryControlGalleryItemPainter
    {
        public override void Draw(GalleryItemInfoArgs e)
        {
            // The cast requires the gallery to be a SortableGalleryControlGallery.
            if (((SortableGalleryControlGallery)e.ViewInfo.Gallery).DisableItemHover)
            {
                // Only the plain Hot state is suppressed; combined states pass through unchanged.
                if (e.State == ObjectState.Hot)
                    e.State = ObjectState.Normal;
            }
            base.Draw(e);
        }
    }

    public class SortablePrimitivesPainter : PrimitivesPainter
    {
        public SortablePrimitivesPainter(BarManagerPaintStyle paintStyle) : base(paintStyle) { }

        public override void DrawGalleryItemDropMark(Graphics g, GalleryItemViewInfo item,
            DevExpress.XtraBars.ViewInfo.LinkDropTargetEnum dropTarget)
        {
            // Draws a horizontal mark along the item bounds in Constants.CORPORATE_RED. dropTarget
            // chooses the side of the item.
            DrawHorizontalDropMark(g, item.Bounds, dropTarget, Constants.CORPORATE_RED);
        }
    }
}
