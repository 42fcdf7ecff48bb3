// Stands in for DevExpress.XtraEditors.PopupContainerControl: the panel a PopupContainerEdit drops down.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class PopupContainerControl : Panel, System.ComponentModel.ISupportInitialize
    {
        public PopupContainerEdit OwnerEdit { get; internal set; }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
