// Stands in for DevExpress.XtraBars.Controls.PopupMenuBarControl: the control that shows a popup menu's links.
using System.Windows.Forms;

namespace DevExpress.XtraBars.Controls
{
    public class PopupMenuBarControl : Control
    {
        public PopupMenuBarControl(PopupMenu menu)
        {
            Menu = menu;
        }

        public PopupMenu Menu { get; }
    }
}
