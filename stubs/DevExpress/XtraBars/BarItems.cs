// Stands in for DevExpress.XtraBars.BarItems: the items a BarManager owns.
using System.Collections.ObjectModel;

namespace DevExpress.XtraBars
{
    public class BarItems : Collection<BarItem>
    {
        private readonly BarManager manager;

        internal BarItems(BarManager manager)
        {
            this.manager = manager;
        }

        public void AddRange(BarItem[] items)
        {
            foreach (var i in items) Add(i);
        }

        protected override void InsertItem(int index, BarItem item)
        {
            item.Manager = manager;
            base.InsertItem(index, item);
        }
    }
}
