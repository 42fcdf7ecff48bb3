// Stands in for DevExpress.XtraTab.XtraTabControl, built on a WinForms TabControl.
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab
{
    public class XtraTabControl : TabControl, ISupportInitialize, IXtraTab
    {
        private bool syncing;

        public XtraTabControl()
        {
            TabPages = new XtraTabPageCollection(this);
        }

        public new XtraTabPageCollection TabPages { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearancePage { get; } = new AppearanceObject();
        /// <summary>
        /// These header options only hold values here; unlike DevExpress, they do not change how
        /// headers look.
        /// </summary>
        public DefaultBoolean ShowTabHeader { get; set; }
        public TabHeaderLocation HeaderLocation
        {
            get { return headerLocation; }
            set { headerLocation = value; Alignment = value == TabHeaderLocation.Bottom ? TabAlignment.Bottom : value == TabHeaderLocation.Left ? TabAlignment.Left : value == TabHeaderLocation.Right ? TabAlignment.Right : TabAlignment.Top; }
        }
        private TabHeaderLocation headerLocation;

        /// <summary>
        /// These buttons are never drawn here, unlike DevExpress, which shows them in the header.
        /// </summary>
        public Buttons.CustomHeaderButtonCollection CustomHeaderButtons { get; } = new Buttons.CustomHeaderButtonCollection();
        public TabButtons HeaderButtons { get; set; }
        public TabButtonShowMode HeaderButtonsShowMode { get; set; }
        public ClosePageButtonShowMode ClosePageButtonShowMode { get; set; }
        public string PaintStyleName { get; set; } = "";
        public DefaultBoolean HeaderAutoFill { get; set; }
        public TabOrientation HeaderOrientation { get; set; }

        public DefaultBoolean MultiLine
        {
            get { return Multiline ? DefaultBoolean.True : DefaultBoolean.False; }
            set { Multiline = value == DefaultBoolean.True; }
        }
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();
        Control IXtraTab.OwnerControl => this;

        public event CustomHeaderButtonEventHandler CustomHeaderButtonClick;

        public void PerformCustomHeaderButtonClick(Buttons.CustomHeaderButton button)
        {
            CustomHeaderButtonClick?.Invoke(this, new CustomHeaderButtonEventArgs(button, SelectedTabPage));
        }

        public ViewInfo.XtraTabHitInfo CalcHitInfo(System.Drawing.Point p)
        {
            for (int i = 0; i < TabCount; i++)
                if (GetTabRect(i).Contains(p)) return new ViewInfo.XtraTabHitInfo(p, base.TabPages[i] as XtraTabPage, ViewInfo.XtraTabHitTest.PageHeader);
            return new ViewInfo.XtraTabHitInfo(p, DisplayRectangle.Contains(p) ? SelectedTabPage : null, DisplayRectangle.Contains(p) ? ViewInfo.XtraTabHitTest.PageClient : ViewInfo.XtraTabHitTest.None);
        }

        public XtraTabPage SelectedTabPage
        {
            get { return SelectedTab as XtraTabPage; }
            // Before the handle exists the WinForms control raises no change, so the page change is raised here too.
            set { SelectedTab = value; RaisePageChanged(); }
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
            RaisePageChanged();
        }

        private void RaisePageChanged()
        {
            var page = SelectedTabPage;
            if (page == lastPage) return;
            var prev = lastPage;
            lastPage = page;
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(prev, page));
        }
        /// <summary>Raised when the close button of a page header is clicked.</summary>
        public event EventHandler CloseButtonClick;
    }
}
