// Stands in for DevExpress.XtraEditors.Controls.ImageComboBoxItemCollection: the items of an ImageComboBoxEdit.
using System;
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls
{
    public class ImageComboBoxItemCollection : Collection<ImageComboBoxItem>
    {
        public event EventHandler Changed;

        public void AddRange(ImageComboBoxItem[] items)
        {
            foreach (var i in items) Items.Add(i);
            OnChanged();
        }

        public ImageComboBoxItem GetItem(object value)
        {
            foreach (var i in this) if (Equals(i.Value, value)) return i;
            return null;
        }

        protected override void InsertItem(int index, ImageComboBoxItem item) { base.InsertItem(index, item); OnChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }
        protected override void SetItem(int index, ImageComboBoxItem item) { base.SetItem(index, item); OnChanged(); }
        protected override void ClearItems() { base.ClearItems(); OnChanged(); }

        private void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }
    }
}
