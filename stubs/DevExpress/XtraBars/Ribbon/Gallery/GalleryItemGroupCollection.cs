// Stands in for the Groups collection of a DevExpress gallery.
using System.Collections.ObjectModel;

namespace DevExpress.XtraBars.Ribbon.Gallery
{
    public class GalleryItemGroupCollection : Collection<GalleryItemGroup>
    {
        private readonly BaseGallery gallery;

        internal GalleryItemGroupCollection(BaseGallery gallery)
        {
            this.gallery = gallery;
        }

        public void AddRange(GalleryItemGroup[] groups)
        {
            foreach (var g in groups) Add(g);
        }

        protected override void InsertItem(int index, GalleryItemGroup item)
        {
            item.Gallery = gallery;
            base.InsertItem(index, item);
            gallery.OnChanged();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Gallery = null;
            base.RemoveItem(index);
            gallery.OnChanged();
        }

        protected override void ClearItems()
        {
            foreach (var g in this) g.Gallery = null;
            base.ClearItems();
            gallery.OnChanged();
        }
    }
}
