// Stands in for DevExpress.XtraBars.Painters.PrimitivesPainter: draws small marks such as drop marks.
using System.Drawing;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using DevExpress.XtraBars.Styles;
using DevExpress.XtraBars.ViewInfo;

namespace DevExpress.XtraBars.Painters
{
    public class PrimitivesPainter
    {
        public PrimitivesPainter(BarManagerPaintStyle paintStyle)
        {
            PaintStyle = paintStyle;
        }

        public BarManagerPaintStyle PaintStyle { get; }

        public virtual void DrawGalleryItemDropMark(Graphics g, GalleryItemViewInfo item, LinkDropTargetEnum dropTarget)
        {
            DrawHorizontalDropMark(g, item.Bounds, dropTarget, SystemColors.Highlight);
        }

        /// <summary>Draws a bar along the left (Before) or right (After) edge of the bounds.</summary>
        protected void DrawHorizontalDropMark(Graphics g, Rectangle bounds, LinkDropTargetEnum dropTarget, Color color)
        {
            if (dropTarget == LinkDropTargetEnum.None) return;
            int x = dropTarget == LinkDropTargetEnum.Before ? bounds.Left : bounds.Right - 2;
            using (var b = new SolidBrush(color)) g.FillRectangle(b, x, bounds.Top, 2, bounds.Height);
        }
    }
}
