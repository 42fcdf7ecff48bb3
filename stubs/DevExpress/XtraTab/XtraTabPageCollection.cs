// Stands in for the TabPages collection of DevExpress.XtraTab.XtraTabControl.
using System.Collections.ObjectModel;

namespace DevExpress.XtraTab
{
    public class XtraTabPageCollection : Collection<XtraTabPage>
    {
        private readonly XtraTabControl owner;

        internal XtraTabPageCollection(XtraTabControl owner)
        {
            this.owner = owner;
        }

        public void AddRange(XtraTabPage[] pages)
        {
            foreach (var p in pages) Items.Add(p);
            foreach (var p in pages) p.Owner = owner;
            owner.SyncPages();
        }

        /// <summary>Moves the page to the index.</summary>
        public void Move(int newIndex, XtraTabPage page)
        {
            int old = IndexOf(page);
            if (old < 0) return;
            Items.RemoveAt(old);
            Items.Insert(newIndex > old ? newIndex - 1 : newIndex, page);
            owner.SyncPages();
        }

        public XtraTabPage Add(string text)
        {
            var p = new XtraTabPage { Text = text };
            Add(p);
            return p;
        }

        protected override void InsertItem(int index, XtraTabPage item) { item.Owner = owner; base.InsertItem(index, item); owner.SyncPages(); }
        protected override void RemoveItem(int index) { this[index].Owner = null; base.RemoveItem(index); owner.SyncPages(); }
        protected override void ClearItems() { foreach (var p in this) p.Owner = null; base.ClearItems(); owner.SyncPages(); }
    }
}
