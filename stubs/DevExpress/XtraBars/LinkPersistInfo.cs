// Stands in for DevExpress.XtraBars.LinkPersistInfo: a menu link as the designer stores it.
namespace DevExpress.XtraBars
{
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false) { }

        public LinkPersistInfo(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        public BarItem Item { get; }
        public bool BeginGroup { get; }
    }
}
