// Stands in for DevExpress.XtraEditors.TrackBarControl, built on a WinForms TrackBar.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class TrackBarControl : TrackBar
    {
        public TrackBarControl()
        {
            Properties.PropertiesChanged += (s, e) => ApplyProperties();
            ApplyProperties();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemTrackBar Properties { get; } = new RepositoryItemTrackBar();

        public object EditValue
        {
            get { return Value; }
            set { Value = Math.Max(Minimum, Math.Min(Maximum, value == null || value == DBNull.Value ? Minimum : Convert.ToInt32(value))); }
        }

        public event EventHandler EditValueChanged;

        private ToolTipBinding toolTipBinding;
        private ToolTipBinding ToolTipBinding => toolTipBinding ?? (toolTipBinding = new ToolTipBinding(this));
        public string ToolTip { get { return ToolTipBinding.Text; } set { ToolTipBinding.Text = value; } }
        public string ToolTipTitle { get { return ToolTipBinding.Title; } set { ToolTipBinding.Title = value; } }
        public ToolTipController ToolTipController { get { return ToolTipBinding.Controller; } set { ToolTipBinding.Controller = value; } }

        /// <summary>
        /// Labels and ShowLabels are not applied here; DevExpress draws those labels along the
        /// scale.
        /// </summary>
        private void ApplyProperties()
        {
            var p = Properties;
            Minimum = p.Minimum;
            Maximum = Math.Max(p.Minimum, p.Maximum);
            LargeChange = p.LargeChange;
            SmallChange = p.SmallChange;
            TickFrequency = p.TickFrequency;
        }

        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseEditValueChanged(this);
        }
    }
}
