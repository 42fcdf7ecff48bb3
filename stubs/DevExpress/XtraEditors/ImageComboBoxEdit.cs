// Stands in for DevExpress.XtraEditors.ImageComboBoxEdit: a ComboBoxEdit whose items carry a value; the value is the selected item's.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ImageComboBoxEdit : ComboBoxEdit, DevExpress.Utils.Win.IPopupControl
    {
        public ImageComboBoxEdit()
        {
            Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        protected override RepositoryItemComboBox CreateRepositoryItem()
        {
            return new RepositoryItemImageComboBox();
        }

        public new RepositoryItemImageComboBox Properties => (RepositoryItemImageComboBox)base.Properties;

        public override object EditValue
        {
            get { return (SelectedItem as ImageComboBoxItem)?.Value; }
            set { SelectedItem = Properties.Items.GetItem(value); }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            if (e.Index < 0 || !(Items[e.Index] is ImageComboBoxItem item)) return;
            e.DrawBackground();
            int x = e.Bounds.Left + 2;
            var images = Properties.SmallImages as ImageList ?? (Properties.SmallImages as DevExpress.Utils.ImageCollection)?.ImageList;
            if (images != null && item.ImageIndex >= 0 && item.ImageIndex < images.Images.Count)
            {
                e.Graphics.DrawImage(images.Images[item.ImageIndex], x, e.Bounds.Top + (e.Bounds.Height - images.ImageSize.Height) / 2);
                x += images.ImageSize.Width + 2;
            }
            TextRenderer.DrawText(e.Graphics, Properties.DisplayTextOf(item), e.Font, new Rectangle(x, e.Bounds.Top, e.Bounds.Right - x, e.Bounds.Height), e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            e.DrawFocusRectangle();
        }

        private DevExpress.XtraEditors.Popup.PopupListBoxForm popupWindow;

        /// <summary>The drop-down window: a list of the items' display texts, the selected one selected.</summary>
        public Form PopupWindow
        {
            get
            {
                if (popupWindow == null) popupWindow = new DevExpress.XtraEditors.Popup.PopupListBoxForm();
                var list = popupWindow.ListBox;
                list.Items.Clear();
                foreach (ImageComboBoxItem item in Properties.Items) list.Items.Add(Properties.DisplayTextOf(item));
                list.SelectedIndex = SelectedIndex;
                return popupWindow;
            }
        }

        public event ClosedEventHandler Closed;

        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);
            Closed?.Invoke(this, new ClosedEventArgs(PopupCloseMode.Normal));
        }

        public new event ListBoxDrawItemEventHandler DrawItem
        {
            add { Properties.DrawItem += value; }
            remove { Properties.DrawItem -= value; }
        }
    }
}
