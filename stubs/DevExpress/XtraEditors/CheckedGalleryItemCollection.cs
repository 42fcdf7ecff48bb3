// Stands in for the CheckedItems collection of DevExpress.XtraEditors.PopupGalleryEdit.
using System;
using System.Collections.ObjectModel;
using DevExpress.XtraBars.Ribbon;

namespace DevExpress.XtraEditors
{
    public class CheckedGalleryItemCollection : Collection<GalleryItem>
    {
        public event EventHandler Changed;

        protected override void InsertItem(int index, GalleryItem item) { base.InsertItem(index, item); OnChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }
        protected override void SetItem(int index, GalleryItem item) { base.SetItem(index, item); OnChanged(); }
        protected override void ClearItems() { base.ClearItems(); OnChanged(); }

        private void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }
    }
}
