// Stands in for DevExpress.XtraBars.BarManager: owns the bar items of a form and their popup menus.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public class BarManager : Component, ISupportInitialize
    {
        public BarManager()
        {
            Items = new BarItems(this);
        }

        public BarManager(IContainer container) : this()
        {
            container?.Add(this);
        }

        /// <summary>
        /// Form is only stored here; DevExpress docks the bars on that form.
        /// </summary>
        public Control Form { get; set; }
        public BarItems Items { get; }
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();
        public int MaxItemId { get; set; }
        public bool ShowScreenTipsInMenus { get; set; }
        public ToolTipAnchor ToolTipAnchor { get; set; }
        public ToolTipController ToolTipController { get; set; }

        public event ItemClickEventHandler ItemClick;

        public void ForceInitialize() { }
        public void BeginInit() { }
        public void EndInit() { }

        internal void RaiseItemClick(BarItem item, BarItemLink link)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(item, link));
        }
    }
}
