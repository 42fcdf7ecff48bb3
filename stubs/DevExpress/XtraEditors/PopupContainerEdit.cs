// Stands in for DevExpress.XtraEditors.PopupContainerEdit: a ButtonEdit whose button drops down its popup control.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class PopupContainerEdit : ButtonEdit
    {
        private ToolStripDropDown dropDown;

        public PopupContainerEdit()
        {
            ButtonClick += (s, e) => ShowPopup();
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemPopupContainerEdit();
        }

        public new RepositoryItemPopupContainerEdit Properties => (RepositoryItemPopupContainerEdit)base.Properties;

        public bool IsPopupOpen => dropDown != null && dropDown.Visible;

        public void ShowPopup()
        {
            var control = Properties.PopupControl;
            if (control == null || IsPopupOpen || !Properties.RaiseQueryPopUp(this)) return;
            control.OwnerEdit = this;
            if (!Properties.PopupFormSize.IsEmpty) control.Size = Properties.PopupFormSize;
            dropDown = new ToolStripDropDown { Padding = Padding.Empty };
            dropDown.Items.Add(new ToolStripControlHost(control) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, Size = control.Size });
            dropDown.Show(this, new Point(0, Height));
        }

        public void ClosePopup()
        {
            dropDown?.Close();
        }
    }
}
