// Stands in for DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs: the context menu a GridView is about to show.
using System;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(GridViewMenu menu, GridHitInfo hitInfo)
        {
            Menu = menu;
            HitInfo = hitInfo;
        }

        public GridViewMenu Menu { get; }
        public GridHitInfo HitInfo { get; }
        public GridMenuType MenuType => Menu.MenuType;
        public bool Allow { get; set; } = true;
    }
}
