// Stands in for DevExpress.XtraEditors.DateEdit, built on a WinForms DateTimePicker; an empty value shows no check.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class DateEdit : DateTimePicker
    {
        private object editValue;
        private bool setting;

        public DateEdit()
        {
            ValueFormat = DateTimePickerFormat.Short;
            Properties.Appearance.Changed += (s, e) => Properties.Appearance.ApplyTo(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public virtual RepositoryItemDateEdit Properties { get; } = new RepositoryItemDateEdit();

        /// <summary>A DateTime, or null when empty.</summary>
        public object EditValue
        {
            get { return editValue; }
            set
            {
                object v = value == DBNull.Value ? null : value;
                if (Equals(v, editValue)) return;
                var e = new ChangingEventArgs(editValue, v);
                EditValueChanging?.Invoke(this, e);
                if (e.Cancel) return;
                editValue = e.NewValue;
                setting = true;
                if (editValue != null) Value = Clamp(Convert.ToDateTime(editValue));
                setting = false;
                ShowValue();
                EditValueChanged?.Invoke(this, EventArgs.Empty);
                Properties.RaiseEditValueChanged(this);
            }
        }

        public DateTime DateTime
        {
            get { return editValue == null ? DateTime.MinValue : Convert.ToDateTime(editValue); }
            set { EditValue = value; }
        }

        private DateTimePickerFormat valueFormat;

        /// <summary>How a value is shown; an empty value shows blank.</summary>
        protected DateTimePickerFormat ValueFormat
        {
            get { return valueFormat; }
            set { valueFormat = value; ShowValue(); }
        }

        private void ShowValue()
        {
            if (editValue == null) { Format = DateTimePickerFormat.Custom; CustomFormat = " "; }
            else Format = valueFormat;
        }

        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;

        public Size CalcBestSize() => GetPreferredSize(Size.Empty);

        private DateTime Clamp(DateTime d) => d < MinDate ? MinDate : d > MaxDate ? MaxDate : d;

        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            if (!setting) EditValue = Value;
        }
    }
}
