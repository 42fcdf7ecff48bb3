// Stands in for DevExpress.XtraEditors.LookUpEdit, built on a WinForms ComboBox bound to the data source.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// The list shows only DisplayMember text, and Properties.Columns, ShowHeader and NullText go
    /// unused, unlike DevExpress, which shows a column grid and shows NullText for a null value.
    /// </summary>
    public class LookUpEdit : ComboBox
    {
        private bool binding;

        public LookUpEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Properties.PropertiesChanged += (s, e) => ApplyProperties();
            Properties.Appearance.Changed += (s, e) => Properties.Appearance.ApplyTo(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemLookUpEdit Properties { get; } = new RepositoryItemLookUpEdit();

        public object MenuManager { get; set; }

        public int ItemIndex
        {
            get { return SelectedIndex; }
            set { SelectedIndex = value; }
        }

        public object EditValue
        {
            get { return string.IsNullOrEmpty(ValueMember) ? SelectedItem : SelectedValue; }
            set { if (string.IsNullOrEmpty(ValueMember)) SelectedItem = value; else SelectedValue = value; }
        }

        public object GetSelectedDataRow() => SelectedItem;

        public event EventHandler EditValueChanged;
        public event ClosedEventHandler Closed;

        private ToolTipBinding toolTipBinding;
        private ToolTipBinding ToolTipBinding => toolTipBinding ?? (toolTipBinding = new ToolTipBinding(this));
        public string ToolTip { get { return ToolTipBinding.Text; } set { ToolTipBinding.Text = value; } }
        public string ToolTipTitle { get { return ToolTipBinding.Title; } set { ToolTipBinding.Title = value; } }
        public ToolTipController ToolTipController { get { return ToolTipBinding.Controller; } set { ToolTipBinding.Controller = value; } }

        private void ApplyProperties()
        {
            var p = Properties;
            MaxDropDownItems = Math.Max(1, Math.Min(100, p.DropDownRows));
            if (DataSource == p.DataSource && DisplayMember == p.DisplayMember && ValueMember == p.ValueMember) return;
            binding = true;
            DataSource = null;
            DisplayMember = p.DisplayMember;
            ValueMember = p.ValueMember;
            DataSource = p.DataSource;
            SelectedIndex = -1;
            binding = false;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (binding) return;
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseEditValueChanged(this);
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);
            Closed?.Invoke(this, new ClosedEventArgs(PopupCloseMode.Normal));
        }
    }
}
