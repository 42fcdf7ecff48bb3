using DevExpress.XtraBars;
using DevExpress.XtraBars.Controls;
using DevExpress.XtraBars.Forms;
using DevExpress.XtraTreeList;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace telteZo.Modules.Presentation
{
    /// <summary>
    /// PopupMenu class, that allows creating a popup menu displaying a context menu for a TreeList node.
    /// </summary>
    public class TreeListNodeRightPopupMenuControlForm : SubMenuControlForm
    {
        /// <summary>
        /// Gets the treeview's owner control.
        /// </summary>
        public TreeList TreeList { get; private set; }

        /// <summary>
        /// Initializes a new instance of the TreeListNodeRightPopupMenuControlForm class with the specified settings.
        /// </summary>
        public TreeListNodeRightPopupMenuControlForm(BarManager manager, Control control, TreeList tree)
            : base(manager, control, FormBehavior.SubMenu)
        {
            // Kept so GetShowPoint can position the form against the tree's focused row.
            TreeList = tree;
        }
        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            // Any move, including the base placement at the requested point, is overridden so the
            // menu always sits under the focused node; the inequality check keeps the reassignment
            // from recursing.
            if (Location != GetShowPoint())
                Location = GetShowPoint();
        }
        protected Point GetShowPoint()
        {
            // Uses the focused node's row info in the current view; without a focused node or
            // visible row the current location is kept.
            var rowInfo = TreeList.FocusedNode == null ? null : TreeList.ViewInfo.RowsInfo[TreeList.FocusedNode];
            if (rowInfo == null)
                return Location;
            Rectangle r = rowInfo.Bounds;
            Point p = TreeList.PointToScreen(new Point(r.Right, r.Bottom));
            // Right-aligns the menu with the row: a row ending at screen x 500 with a 120-wide
            // menu gives a left edge of 380, top at the row's bottom.
            return new Point(p.X - Width, p.Y);
        }
    }

    /// <summary>
    /// PopupMenu class, that allows creating a popup menu displaying a content menu for a treeview node. 
    /// </summary>
    public class TreeListNodeRightPopupMenu : PopupMenu
    {
        /// <summary>
        /// Gets the treeview's owner control.
        /// </summary>
        public TreeList TreeList { get; private set; }

        /// <summary>
        /// Initializes a new instance of the TreeListNodeRightPopupMenu class with the specified settings.
        /// </summary>
        public TreeListNodeRightPopupMenu(BarManager manager, TreeList tree)
            : base(manager)
        {
            TreeList = tree;
        }

        /// <summary>
        /// Creates the form that displays the popup menu below the focused node.
        /// </summary>
        protected override SubMenuControlForm CreateForm(BarManager manager, PopupMenuBarControl pc)
        {
            // Supplies the custom form so the popup is placed relative to the focused node rather
            // than the requested point.
            return new TreeListNodeRightPopupMenuControlForm(manager, pc, TreeList);
        }
        
        /// <summary>
        /// Invokes the Popup menu.
        /// </summary>
        public override void ShowPopup(BarManager manager, System.Drawing.Point p)
        {
            base.ShowPopup(manager, p);
        }

    }
}
