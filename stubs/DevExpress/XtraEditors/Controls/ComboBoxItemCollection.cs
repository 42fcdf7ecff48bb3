// Stands in for the Items collection of DevExpress.XtraEditors.Repository.RepositoryItemComboBox.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls
{
    public class ComboBoxItemCollection : Collection<object>
    {
        private int updating;

        public event EventHandler Changed;

        /// <summary>Adds the item and returns its index.</summary>
        public new int Add(object item)
        {
            base.Add(item);
            return Count - 1;
        }

        public void AddRange(IEnumerable<object> items)
        {
            foreach (var i in items) Items.Add(i);
            OnChanged();
        }

        public void AddRange(object[] items) { AddRange((IEnumerable<object>)items); }

        public void BeginUpdate() { updating++; }

        public void EndUpdate() { if (--updating <= 0) { updating = 0; OnChanged(); } }

        protected override void InsertItem(int index, object item) { base.InsertItem(index, item); OnChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }
        protected override void SetItem(int index, object item) { base.SetItem(index, item); OnChanged(); }
        protected override void ClearItems() { base.ClearItems(); OnChanged(); }

        private void OnChanged() { if (updating == 0) Changed?.Invoke(this, EventArgs.Empty); }
    }
}
