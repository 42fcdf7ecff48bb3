// Stands in for DevExpress.XtraEditors.Popup.PopupListBoxForm: the drop-down window of a combo box, holding its list.
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Popup
{
    public class PopupListBoxForm : Form
    {
        public PopupListBoxForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            ListBox = new PopupListBox { Dock = DockStyle.Fill };
            Controls.Add(ListBox);
        }

        public PopupListBox ListBox { get; }
    }
}
