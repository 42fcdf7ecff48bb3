// Stands in for DevExpress.Utils.Menu.DXMenuItemCollection: the items of a DevExpress menu.
using System.Collections.ObjectModel;

namespace DevExpress.Utils.Menu
{
    public class DXMenuItemCollection : Collection<DXMenuItem>
    {
        public void AddRange(DXMenuItem[] items)
        {
            foreach (var i in items) Add(i);
        }
    }
}
