// Stands in for the Items collection of DevExpress.XtraBars.Ribbon.GalleryItemGroup.
using System.Collections.ObjectModel;

namespace DevExpress.XtraBars.Ribbon.Gallery
{
    public class GalleryItemCollection : Collection<GalleryItem>
    {
        private readonly GalleryItemGroup group;

        internal GalleryItemCollection(GalleryItemGroup group)
        {
            this.group = group;
        }

        public void AddRange(GalleryItem[] items)
        {
            foreach (var i in items) Add(i);
        }

        protected override void InsertItem(int index, GalleryItem item)
        {
            item.GalleryGroup = group;
            base.InsertItem(index, item);
            group.Gallery?.OnChanged();
        }

        protected override void RemoveItem(int index)
        {
            this[index].GalleryGroup = null;
            base.RemoveItem(index);
            group.Gallery?.OnChanged();
        }

        protected override void ClearItems()
        {
            foreach (var i in this) i.GalleryGroup = null;
            base.ClearItems();
            group.Gallery?.OnChanged();
        }
    }
}
