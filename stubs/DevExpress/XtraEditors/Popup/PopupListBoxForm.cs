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

        private readonly ComboBox owner;

        /// <summary>The drop-down window of this combo box; its width is the list's width.</summary>
        public PopupListBoxForm(ComboBox owner) : this()
        {
            this.owner = owner;
        }

        protected override void OnSizeChanged(System.EventArgs e)
        {
            base.OnSizeChanged(e);
            if (owner != null) owner.DropDownWidth = System.Math.Max(1, Width);
        }
    }
}
