// Stands in for DevExpress.XtraBars.PopupMenu: a menu of bar item links, shown as a WinForms ContextMenuStrip.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace DevExpress.XtraBars
{
    public class PopupMenu : Component, ISupportInitialize, IDropDownMenu
    {
        private ContextMenuStrip shown;
        private int updating;

        public PopupMenu()
        {
            LinksPersistInfo = new LinksInfo(this);
        }

        public PopupMenu(IContainer container) : this()
        {
            container?.Add(this);
        }

        public PopupMenu(BarManager manager) : this()
        {
            Manager = manager;
        }

        public BarManager Manager { get; set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public string MenuCaption { get; set; } = "";
        public bool ShowCaption { get; set; }
        public DefaultBoolean DrawMenuSideStrip { get; set; }
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public LinksInfo LinksPersistInfo { get; }
        public bool Visible => shown != null && shown.Visible;

        public event EventHandler Popup;
        public event EventHandler CloseUp;
        public event CancelEventHandler BeforePopup;

        public BarItemLink AddItem(BarItem item)
        {
            var link = new BarItemLink(item);
            ItemLinks.Add(link);
            return link;
        }

        public void AddItems(BarItem[] items)
        {
            foreach (var i in items) AddItem(i);
        }

        public void ClearLinks() { ItemLinks.Clear(); }

        public void BeginUpdate() { updating++; }
        public void EndUpdate() { if (updating > 0) updating--; }
        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>Shows the menu at a screen point.</summary>
        public virtual void ShowPopup(Point screenPoint)
        {
            var e = new CancelEventArgs();
            BeforePopup?.Invoke(this, e);
            if (e.Cancel) return;
            HidePopup();
            // MenuCaption, ShowCaption, DrawMenuSideStrip and MenuAppearance are never applied to
            // this strip, so no caption header shows here, unlike DevExpress, which draws the
            // caption above the links when ShowCaption is set.
            shown = new ContextMenuStrip();
            foreach (var link in ItemLinks)
            {
                if (!link.Visible || link.Item == null || link.Item.Visibility == BarItemVisibility.Never) continue;
                if (link.BeginGroup && shown.Items.Count > 0) shown.Items.Add(new ToolStripSeparator());
                var l = link;
                var t = new ToolStripMenuItem(l.Item.Caption, l.Item.ImageOptions.Image) { Enabled = l.Item.Enabled, ToolTipText = l.Item.SuperTip?.ToString() };
                t.Click += (s, a) => l.Item.PerformClick(l);
                shown.Items.Add(t);
            }
            shown.Closed += (s, a) => CloseUp?.Invoke(this, EventArgs.Empty);
            Popup?.Invoke(this, EventArgs.Empty);
            shown.Show(screenPoint);
        }

        public virtual void ShowPopup(BarManager manager, Point screenPoint)
        {
            Manager = manager ?? Manager;
            ShowPopup(screenPoint);
        }

        /// <summary>The form a bar menu would be shown in (this menu shows as a context strip instead).</summary>
        protected virtual DevExpress.XtraBars.Forms.SubMenuControlForm CreateForm(BarManager manager, DevExpress.XtraBars.Controls.PopupMenuBarControl pc)
        {
            return new DevExpress.XtraBars.Forms.SubMenuControlForm(manager, pc, DevExpress.XtraBars.Forms.FormBehavior.SubMenu);
        }

        public void HidePopup()
        {
            shown?.Close();
            shown = null;
        }

        void IDropDownMenu.ShowDropDown(Control owner, Point location) => ShowPopup(owner.PointToScreen(location));

        public MenuAppearance MenuAppearance { get; } = new MenuAppearance();
    }
}
