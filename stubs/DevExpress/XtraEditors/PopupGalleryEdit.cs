// Stands in for DevExpress.XtraEditors.PopupGalleryEdit, built on a WinForms ComboBox whose list holds the
// gallery items; the value is the list of the checked items' values.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class PopupGalleryEdit : ComboBox
    {
        private bool syncing;
        private List<GalleryItem> listed = new List<GalleryItem>();

        public PopupGalleryEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Properties.Gallery.Changed += (s, e) => SyncItems();
            Properties.Appearance.Changed += (s, e) => Properties.Appearance.ApplyTo(this);
            CheckedItems.Changed += (s, e) => OnCheckedChanged();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemPopupGalleryEdit Properties { get; } = new RepositoryItemPopupGalleryEdit();

        public AppearanceObject Appearance => Properties.Appearance;

        public CheckedGalleryItemCollection CheckedItems { get; } = new CheckedGalleryItemCollection();

        public List<object> CheckedValues => CheckedItems.Select(i => i.Value).ToList();

        public object EditValue
        {
            get { return CheckedValues; }
            set
            {
                var values = value as System.Collections.IEnumerable;
                var wanted = values != null && !(value is string) ? values.Cast<object>().ToList() : new List<object> { value };
                CheckedItems.Clear();
                foreach (var i in Properties.Gallery.GetAllItems()) if (wanted.Contains(i.Value)) CheckedItems.Add(i);
            }
        }

        private ToolTipBinding toolTipBinding;
        private ToolTipBinding ToolTipBinding => toolTipBinding ?? (toolTipBinding = new ToolTipBinding(this));
        public string ToolTip { get { return ToolTipBinding.Text; } set { ToolTipBinding.Text = value; } }
        public string ToolTipTitle { get { return ToolTipBinding.Title; } set { ToolTipBinding.Title = value; } }
        public ToolTipController ToolTipController { get { return ToolTipBinding.Controller; } set { ToolTipBinding.Controller = value; } }

        public event EventHandler EditValueChanged;

        public System.Drawing.Size CalcBestSize() => GetPreferredSize(System.Drawing.Size.Empty);

        private string TextOf(GalleryItem i) => string.IsNullOrEmpty(i.Caption) ? i.Description : i.Caption;

        private void SyncItems()
        {
            listed = Properties.Gallery.GetAllItems();
            syncing = true;
            BeginUpdate();
            Items.Clear();
            Items.AddRange(listed.Select(i => (object)(Properties.GetDisplayText(new List<object> { i.Value }, TextOf(i)) ?? "")).ToArray());
            EndUpdate();
            SelectedIndex = CheckedItems.Count > 0 ? listed.IndexOf(CheckedItems[0]) : -1;
            syncing = false;
        }

        private void OnCheckedChanged()
        {
            if (!syncing)
            {
                syncing = true;
                SelectedIndex = CheckedItems.Count > 0 ? listed.IndexOf(CheckedItems[0]) : -1;
                syncing = false;
            }
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseEditValueChanged(this);
        }

        /// <summary>
        /// Picking from the list checks just that one item, and the box shows only the first
        /// checked item, while the DevExpress gallery popup lets several items be checked.
        /// </summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (syncing) return;
            syncing = true;
            CheckedItems.Clear();
            if (SelectedIndex >= 0 && SelectedIndex < listed.Count) CheckedItems.Add(listed[SelectedIndex]);
            syncing = false;
        }
    }
}
