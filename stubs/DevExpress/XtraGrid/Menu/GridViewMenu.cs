// Stands in for DevExpress.XtraGrid.Menu.GridViewMenu: the context menu a GridView offers before showing it.
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Menu
{
    public class GridViewMenu : DXPopupMenu
    {
        public GridViewMenu(GridView view)
        {
            View = view;
        }

        public GridView View { get; }
        public GridMenuType MenuType { get; set; }
    }
}
