// Stands in for DevExpress.XtraBars.Ribbon.GalleryControl: a scrolling control that lays out, paints and
// clicks the items of its gallery.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraBars.Ribbon.ViewInfo;

namespace DevExpress.XtraBars.Ribbon
{
    public class GalleryControl : ScrollableControl, ISupportInitialize
    {
        private GalleryControlGallery gallery;

        public GalleryControl()
        {
            DoubleBuffered = true;
            AutoScroll = true;
            BackColor = SystemColors.Window;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GalleryControlGallery Gallery
        {
            get
            {
                if (gallery == null)
                {
                    gallery = CreateGallery();
                    gallery.Changed += (s, e) => { LayoutGallery(); Invalidate(); };
                }
                return gallery;
            }
        }

        public GalleryControlGalleryViewInfo GalleryInfo => Gallery.GalleryInfo;

        protected virtual GalleryControlGallery CreateGallery()
        {
            return new GalleryControlGallery(this);
        }

        internal void ScrollTo(GalleryItem item)
        {
            foreach (var g in Gallery.ViewInfo.Groups)
                foreach (var i in g.Items)
                    if (i.Item == item && !ClientRectangle.Contains(i.Bounds))
                        AutoScrollPosition = new Point(0, i.Bounds.Top - AutoScrollPosition.Y);
        }

        public BarAndDockingController GetController() => BarAndDockingController.Default;

        public void BeginInit() { }
        public void EndInit() { LayoutGallery(); }

        private void LayoutGallery()
        {
            var vi = Gallery.ViewInfo;
            vi.CalcViewInfo(new Rectangle(AutoScrollPosition.X, AutoScrollPosition.Y, ClientSize.Width, ClientSize.Height));
            AutoScrollMinSize = new Size(0, vi.ContentHeight);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            LayoutGallery();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            LayoutGallery();
            using (var cache = new GraphicsCache(e.Graphics))
                Gallery.Painter.Draw(cache, new ImageGalleryInfoArgs(cache, Gallery.ViewInfo));
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            var item = Gallery.ViewInfo.HitTest(e.Location).GalleryItem;
            if (item != null && e.Button == MouseButtons.Left) Gallery.ClickItem(item);
        }
    }
}
