// Stands in for DevExpress.XtraBars.Ribbon.ViewInfo.BaseGalleryViewInfo: the layout of a gallery's groups and items.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DevExpress.XtraBars.Ribbon.ViewInfo
{
    public class BaseGalleryViewInfo
    {
        /// <summary>
        /// Padding, caption height and text height are fixed numbers here, while DevExpress takes
        /// them from the skin and font.
        /// </summary>
        private const int ItemPadding = 4, CaptionHeight = 20, TextHeight = 16;

        public BaseGalleryViewInfo(BaseGallery gallery)
        {
            Gallery = gallery;
        }

        public BaseGallery Gallery { get; }
        public List<GalleryItemGroupViewInfo> Groups { get; } = new List<GalleryItemGroupViewInfo>();
        public Rectangle Bounds { get; private set; }
        public int ContentHeight { get; private set; }

        /// <summary>Lays the visible groups out in rows of equal cells inside the bounds.</summary>
        public virtual void CalcViewInfo(Rectangle bounds)
        {
            Bounds = bounds;
            Groups.Clear();
            var size = Gallery.ImageSize;
            int w = Math.Max(size.Width, Gallery.MaxItemWidth) + 2 * ItemPadding;
            int h = size.Height + 2 * ItemPadding + (Gallery.ShowItemText ? TextHeight : 0);
            int columns = Gallery.ColumnCount > 0 ? Gallery.ColumnCount : Math.Max(1, bounds.Width / Math.Max(1, w));
            int y = bounds.Top;
            foreach (var group in Gallery.Groups.Where(g => g.Visible))
            {
                var gi = new GalleryItemGroupViewInfo(Gallery, group);
                int top = y;
                if (Gallery.ShowGroupCaption && !string.IsNullOrEmpty(group.Caption))
                {
                    gi.CaptionBounds = new Rectangle(bounds.Left, y, bounds.Width, CaptionHeight);
                    y += CaptionHeight;
                }
                int n = 0;
                foreach (var item in group.Items.Where(i => i.Visible))
                {
                    var r = new Rectangle(bounds.Left + (n % columns) * w, y + (n / columns) * h, w, h);
                    gi.Items.Add(new GalleryItemViewInfo(Gallery, gi, item, r, new Rectangle(r.Left + ItemPadding, r.Top + ItemPadding, size.Width, size.Height)));
                    n++;
                }
                y += (n + columns - 1) / columns * h;
                gi.Bounds = new Rectangle(bounds.Left, top, bounds.Width, y - top);
                Groups.Add(gi);
            }
            ContentHeight = y - bounds.Top;
        }

        protected RibbonHitInfo CalcHitInfo(Point pt)
        {
            foreach (var g in Groups)
                foreach (var i in g.Items)
                    if (i.Bounds.Contains(pt)) return new RibbonHitInfo(pt, i.Item, g.Group);
            var group = Groups.FirstOrDefault(g => g.Bounds.Contains(pt));
            return new RibbonHitInfo(pt, null, group?.Group);
        }

        protected GalleryItemViewInfo GetItemInfo(GalleryItem item)
        {
            return Groups.SelectMany(g => g.Items).FirstOrDefault(i => i.Item == item);
        }

        internal RibbonHitInfo HitTest(Point pt) => CalcHitInfo(pt);
    }
}
