// Stands in for DevExpress.XtraBars.BarItemLinkCollection: the links of a popup menu.
using System.Collections.ObjectModel;

namespace DevExpress.XtraBars
{
    public class BarItemLinkCollection : Collection<BarItemLink> { }
}
