// Stands in for DevExpress.XtraEditors.Popup.PopupListBox: the list shown in a combo box's drop-down window.
using System.Windows.Forms;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors.Popup
{
    public class PopupListBox : ListBox
    {
        public BaseListBoxViewInfo GetViewInfo() => new BaseListBoxViewInfo(this);
    }
}
