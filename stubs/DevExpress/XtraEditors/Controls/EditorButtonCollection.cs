// Stands in for the Buttons collection of DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit.
using System;
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls
{
    public class EditorButtonCollection : Collection<EditorButton>
    {
        public event EventHandler Changed;

        public void AddRange(EditorButton[] buttons)
        {
            foreach (var b in buttons) Items.Add(b);
            OnChanged();
        }

        protected override void InsertItem(int index, EditorButton item) { base.InsertItem(index, item); OnChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }
        protected override void SetItem(int index, EditorButton item) { base.SetItem(index, item); OnChanged(); }
        protected override void ClearItems() { base.ClearItems(); OnChanged(); }

        private void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }
    }
}
