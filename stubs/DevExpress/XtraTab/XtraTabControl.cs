// Stands in for DevExpress.XtraTab.XtraTabControl, built on a WinForms TabControl.
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        private bool syncing;

        public XtraTabControl()
        {
            TabPages = new XtraTabPageCollection(this);
        }

        public new XtraTabPageCollection TabPages { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearancePage { get; } = new AppearanceObject();
        public DefaultBoolean ShowTabHeader { get; set; }
        public TabHeaderLocation HeaderLocation { get; set; }

        public XtraTabPage SelectedTabPage
        {
            get { return SelectedTab as XtraTabPage; }
            set { SelectedTab = value; }
        }

        public int SelectedTabPageIndex
        {
            get { return SelectedTabPage == null ? -1 : TabPages.IndexOf(SelectedTabPage); }
            set { SelectedTabPage = value >= 0 && value < TabPages.Count ? TabPages[value] : null; }
        }

        public event TabPageChangedEventHandler SelectedPageChanged;

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>Puts the visible pages, in order, into the WinForms tab control.</summary>
        internal void SyncPages()
        {
            var selected = SelectedTab;
            var shown = TabPages.Where(p => p.PageVisible).Cast<TabPage>().ToArray();
            if (base.TabPages.Cast<TabPage>().SequenceEqual(shown)) return;
            syncing = true;
            base.TabPages.Clear();
            base.TabPages.AddRange(shown);
            syncing = false;
            if (selected != null && shown.Contains(selected)) SelectedTab = selected;
            OnSelectedIndexChanged(EventArgs.Empty);
        }

        private XtraTabPage lastPage;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (syncing) return;
            base.OnSelectedIndexChanged(e);
            var page = SelectedTabPage;
            if (page == lastPage) return;
            var prev = lastPage;
            lastPage = page;
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(prev, page));
        }
    }
}
