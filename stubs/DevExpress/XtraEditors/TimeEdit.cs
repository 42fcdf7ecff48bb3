// Stands in for DevExpress.XtraEditors.TimeEdit: a DateEdit that shows and spins the time of day.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class TimeEdit : DateEdit
    {
        public TimeEdit()
        {
            ValueFormat = DateTimePickerFormat.Time;
            ShowUpDown = true;
        }

        public override RepositoryItemDateEdit Properties { get; } = new RepositoryItemTimeEdit();

        public DateTime Time
        {
            get { return EditValue == null ? DateTime.MinValue : Convert.ToDateTime(EditValue); }
            set { EditValue = value; }
        }

        public int SelectionStart { get; set; }
        public int SelectionLength { get; set; }

        public event SpinEventHandler Spin;

        /// <summary>
        /// Only the Up and Down keys raise Spin here; DevExpress spin buttons do too.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                var s = new SpinEventArgs(e.KeyCode == Keys.Up);
                Spin?.Invoke(this, s);
                if (s.Handled) { e.Handled = true; return; }
            }
            base.OnKeyDown(e);
        }
    }
}
