// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit: the settings of a PopupContainerEdit.
using System.ComponentModel;
using System.Drawing;
using DevExpress.LookAndFeel;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemPopupContainerEdit : RepositoryItemButtonEdit
    {
        public PopupContainerControl PopupControl { get; set; }
        public Size PopupFormSize { get; set; }
        public Size PopupFormMinSize { get; set; }
        public bool PopupSizeable { get; set; } = true;
        public bool ShowPopupCloseButton { get; set; } = true;
        public int ActionButtonIndex { get; set; }

        public event CancelEventHandler QueryPopUp;

        /// <summary>Asks the QueryPopUp handlers whether the popup may open.</summary>
        public bool RaiseQueryPopUp(object sender)
        {
            var e = new CancelEventArgs();
            QueryPopUp?.Invoke(sender, e);
            return !e.Cancel;
        }
    }
}
