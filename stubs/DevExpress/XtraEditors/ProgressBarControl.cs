// Stands in for DevExpress.XtraEditors.ProgressBarControl, built on a WinForms ProgressBar.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ProgressBarControl : ProgressBar
    {
        private readonly RepositoryItemProgressBar properties;

        public ProgressBarControl()
        {
            properties = CreateRepositoryItem();
            properties.PropertiesChanged += (s, e) => ApplyProperties();
            properties.Appearance.Changed += (s, e) => properties.Appearance.ApplyTo(this);
        }

        protected virtual RepositoryItemProgressBar CreateRepositoryItem()
        {
            return new RepositoryItemProgressBar();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemProgressBar Properties => properties;

        /// <summary>
        /// Has no effect here, while DevExpress mirrors the progress on the taskbar button.
        /// </summary>
        public bool ShowProgressInTaskBar { get; set; }

        public int Position
        {
            get { return Value; }
            set { Value = Math.Max(Minimum, Math.Min(Maximum, value)); EditValueChanged?.Invoke(this, EventArgs.Empty); }
        }

        public object EditValue
        {
            get { return Position; }
            set { Position = value == null || value == DBNull.Value || (value as string) == "" ? Minimum : Convert.ToInt32(value); }
        }

        public event EventHandler EditValueChanged;

        public void Increment(int value) { Position += value; }

        public void PerformStep() { Position += properties.Step; }

        protected virtual void ApplyProperties()
        {
            Minimum = properties.Minimum;
            Maximum = Math.Max(properties.Minimum, properties.Maximum);
            Step = properties.Step;
        }

        public event DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler CustomDisplayText;
    }
}
