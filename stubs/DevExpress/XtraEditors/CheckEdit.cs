// Stands in for DevExpress.XtraEditors.CheckEdit, built on a WinForms CheckBox.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class CheckEdit : CheckBox
    {
        public CheckEdit()
        {
            AutoSize = false;
            Properties.PropertiesChanged += (s, e) =>
            {
                Text = Properties.Caption;
                TabStop = Properties.AllowFocused;
                AutoCheck = !Properties.ReadOnly;
                ThreeState = Properties.AllowGrayed;
                AutoSize = Properties.AutoWidth;
            };
            Properties.Appearance.Changed += (s, e) => Properties.Appearance.ApplyTo(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemCheckEdit Properties { get; } = new RepositoryItemCheckEdit();

        public new AppearanceObject Appearance => Properties.Appearance;

        public object EditValue
        {
            // A grayed check reads as Checked in a WinForms CheckBox, so it gives ValueChecked
            // here, unlike DevExpress, which returns ValueGrayed.
            get { return Checked ? Properties.ValueChecked : Properties.ValueUnchecked; }
            set { Checked = value != null && value != DBNull.Value && (Equals(value, Properties.ValueChecked) || value is bool b && b); }
        }

        private ToolTipBinding toolTipBinding;
        private ToolTipBinding ToolTipBinding => toolTipBinding ?? (toolTipBinding = new ToolTipBinding(this));
        public string ToolTip { get { return ToolTipBinding.Text; } set { ToolTipBinding.Text = value; } }
        public string ToolTipTitle { get { return ToolTipBinding.Title; } set { ToolTipBinding.Title = value; } }
        public ToolTipController ToolTipController { get { return ToolTipBinding.Controller; } set { ToolTipBinding.Controller = value; } }

        public event EventHandler EditValueChanged;

        public bool AutoSizeInLayoutControl { get; set; }

        public void Toggle() { Checked = !Checked; }

        public System.Drawing.Size CalcBestSize() => GetPreferredSize(System.Drawing.Size.Empty);

        protected override void OnClick(EventArgs e)
        {
            var changing = new DevExpress.XtraEditors.Controls.ChangingEventArgs(Checked, !Checked);
            EditValueChanging?.Invoke(this, changing);
            if (changing.Cancel) return;
            // A checked radio-style edit stays checked when clicked again.
            if ((Properties.CheckStyle == CheckStyles.Radio || Properties.CheckStyle == CheckStyles.Radio5) && Checked) { AutoCheck = false; base.OnClick(e); AutoCheck = !Properties.ReadOnly; return; }
            base.OnClick(e);
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            if (Checked && Properties.RadioGroupIndex != -1 && Parent != null)
                foreach (Control c in Parent.Controls)
                    if (c != this && c is CheckEdit other && other.Properties.RadioGroupIndex == Properties.RadioGroupIndex)
                        other.Checked = false;
            base.OnCheckedChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseEditValueChanged(this);
        }
    
        /// <summary>Raised before a click changes the value; a handler may cancel the change.</summary>
        public event DevExpress.XtraEditors.Controls.ChangingEventHandler EditValueChanging;
    }
}
