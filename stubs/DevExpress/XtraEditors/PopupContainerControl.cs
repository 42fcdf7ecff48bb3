// Stands in for DevExpress.XtraEditors.PopupContainerControl: the panel a PopupContainerEdit drops down.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class PopupContainerControl : Panel
    {
        public PopupContainerEdit OwnerEdit { get; internal set; }
    }
}
