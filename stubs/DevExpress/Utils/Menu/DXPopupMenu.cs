// Stands in for DevExpress.Utils.Menu.DXPopupMenu: a menu of DXMenuItems, shown as a WinForms ContextMenuStrip.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DevExpress.Utils.Menu
{
    public class DXPopupMenu : DXSubMenuItem, IDropDownMenu
    {
        public DXPopupMenu() { }

        public DXPopupMenu(EventHandler beforePopup)
        {
            if (beforePopup != null) BeforePopup += beforePopup;
        }

        public event EventHandler BeforePopup;
        public event EventHandler CloseUp;

        /// <summary>Builds the WinForms menu for the items as they are now.</summary>
        public static ContextMenuStrip CreateStrip(DXMenuItemCollection items)
        {
            var strip = new ContextMenuStrip();
            Fill(strip.Items, items);
            return strip;
        }

        private static void Fill(ToolStripItemCollection target, DXMenuItemCollection items)
        {
            foreach (var item in items)
            {
                if (!item.Visible) continue;
                if (item.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
                var t = new ToolStripMenuItem(item.Caption, item.Image) { Enabled = item.Enabled };
                if (item is DXSubMenuItem sub && !(item is DXPopupMenu)) Fill(t.DropDownItems, sub.Items);
                else t.Click += (s, e) => item.GenerateClickEvent();
                target.Add(t);
            }
        }

        public void ShowPopup(Control control, Point location)
        {
            BeforePopup?.Invoke(this, EventArgs.Empty);
            var strip = CreateStrip(Items);
            strip.Closed += (s, e) => CloseUp?.Invoke(this, EventArgs.Empty);
            strip.Show(control, location);
        }

        void IDropDownMenu.ShowDropDown(Control owner, Point location) => ShowPopup(owner, location);
    }
}
