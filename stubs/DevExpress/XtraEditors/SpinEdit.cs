// Stands in for DevExpress.XtraEditors.SpinEdit, built on a WinForms NumericUpDown.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class SpinEdit : NumericUpDown
    {
        private const decimal Unlimited = 1000000000m;

        public SpinEdit()
        {
            Properties.PropertiesChanged += (s, e) => ApplyProperties();
            Properties.Appearance.Changed += (s, e) => Properties.Appearance.ApplyTo(this);
            ApplyProperties();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemSpinEdit Properties { get; } = new RepositoryItemSpinEdit();

        public AppearanceObject Appearance => Properties.Appearance;

        public object EditValue
        {
            get { return Value; }
            set { Value = value == null || value == DBNull.Value ? 0 : Clamp(Convert.ToDecimal(value)); }
        }

        private ToolTipBinding toolTipBinding;
        private ToolTipBinding ToolTipBinding => toolTipBinding ?? (toolTipBinding = new ToolTipBinding(this));
        public string ToolTip { get { return ToolTipBinding.Text; } set { ToolTipBinding.Text = value; } }
        public string ToolTipTitle { get { return ToolTipBinding.Title; } set { ToolTipBinding.Title = value; } }
        public ToolTipController ToolTipController { get { return ToolTipBinding.Controller; } set { ToolTipBinding.Controller = value; } }

        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;

        private decimal lastValue;
        private bool reverting;

        private decimal Clamp(decimal v) => Math.Max(Minimum, Math.Min(Maximum, v));

        private void ApplyProperties()
        {
            var p = Properties;
            bool limited = p.MinValue != 0 || p.MaxValue != 0;
            decimal v = Value;
            // Both limits at 0 mean no limit in DevExpress; here that range stops at plus or minus
            // 1,000,000,000.
            Minimum = limited ? p.MinValue : -Unlimited;
            Maximum = limited ? Math.Max(p.MinValue, p.MaxValue) : Unlimited;
            Value = Clamp(v);
            Increment = p.Increment;
            DecimalPlaces = p.IsFloatValue ? Math.Max(DecimalPlaces, Scale(p.Increment)) : 0;
            ReadOnly = p.ReadOnly;
        }

        private static int Scale(decimal d) => (decimal.GetBits(d)[3] >> 16) & 0xFF;

        protected override void OnValueChanged(EventArgs e)
        {
            if (reverting) return;
            if (EditValueChanging != null)
            {
                var a = new ChangingEventArgs(lastValue, Value);
                EditValueChanging(this, a);
                if (a.Cancel) { reverting = true; Value = lastValue; reverting = false; return; }
            }
            lastValue = Value;
            base.OnValueChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseEditValueChanged(this);
        }
    }
}
