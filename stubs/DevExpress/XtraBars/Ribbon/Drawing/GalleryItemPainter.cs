// Stands in for DevExpress.XtraBars.Ribbon.Drawing.GalleryItemPainter: paints one gallery item by its state.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraBars.Ribbon.ViewInfo;

namespace DevExpress.XtraBars.Ribbon.Drawing
{
    public class GalleryItemPainter
    {
        public virtual void Draw(GalleryItemInfoArgs e)
        {
            var g = e.Cache.Graphics;
            var vi = e.ViewInfo;
            // Hot and selected items get fixed fill colors here, while DevExpress paints them from
            // the active skin.
            if ((e.State & (ObjectState.Selected | ObjectState.Hot)) != 0)
                using (var b = new SolidBrush((e.State & ObjectState.Selected) != 0 ? Color.FromArgb(255, 204, 232, 255) : Color.FromArgb(255, 229, 243, 255)))
                    g.FillRectangle(b, vi.Bounds);
            if (vi.Item.Image != null) g.DrawImage(vi.Item.Image, vi.ImageBounds);
            if (vi.Gallery.ShowItemText)
            {
                var text = new Rectangle(vi.Bounds.Left, vi.ImageBounds.Bottom, vi.Bounds.Width, vi.Bounds.Bottom - vi.ImageBounds.Bottom);
                TextRenderer.DrawText(g, vi.Item.Caption, SystemFonts.DefaultFont, text, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.EndEllipsis);
            }
        }
    }
}
