// Stands in for DevExpress.XtraBars.Ribbon.Drawing.GalleryItemGroupPainter: paints a group caption and its items.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraBars.Ribbon.ViewInfo;

namespace DevExpress.XtraBars.Ribbon.Drawing
{
    public class GalleryItemGroupPainter
    {
        public GalleryItemPainter ItemPainter { get; set; } = new GalleryItemPainter();

        public virtual void Draw(GraphicsCache cache, GalleryItemGroupViewInfo viewInfo, ImageGalleryInfoArgs gi)
        {
            var g = cache.Graphics;
            if (!viewInfo.CaptionBounds.IsEmpty)
                TextRenderer.DrawText(g, viewInfo.Group.Caption, SystemFonts.DefaultFont, viewInfo.CaptionBounds, SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            var control = viewInfo.Gallery.GalleryControl;
            Point mouse = control == null ? Point.Empty : control.PointToClient(Control.MousePosition);
            foreach (var item in viewInfo.Items)
            {
                var state = ObjectState.Normal;
                if (control != null && item.Bounds.Contains(mouse)) state |= ObjectState.Hot;
                if (item.Item.Checked) state |= ObjectState.Selected;
                ItemPainter.Draw(new GalleryItemInfoArgs(cache, item, state));
            }
        }
    }
}
