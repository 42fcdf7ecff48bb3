// Stands in for the LinksPersistInfo collection of DevExpress.XtraBars.PopupMenu: adding an entry adds the link.
using System.Collections.ObjectModel;

namespace DevExpress.XtraBars
{
    public class LinksInfo : Collection<LinkPersistInfo>
    {
        private readonly PopupMenu menu;

        internal LinksInfo(PopupMenu menu)
        {
            this.menu = menu;
        }

        public void AddRange(LinkPersistInfo[] infos)
        {
            foreach (var i in infos) Add(i);
        }

        protected override void InsertItem(int index, LinkPersistInfo item)
        {
            base.InsertItem(index, item);
            menu.AddItem(item.Item).BeginGroup = item.BeginGroup;
        }
    }
}
