// Stands in for DevExpress.XtraEditors.Popup.PopupListBoxForm: the drop-down list window of a combo box; its width is the list's width.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Popup
{
    public class PopupListBoxForm : Form
    {
        private readonly ComboBox owner;

        public PopupListBoxForm(ComboBox owner)
        {
            this.owner = owner;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            owner.DropDownWidth = Math.Max(1, Width);
        }
    }
}
