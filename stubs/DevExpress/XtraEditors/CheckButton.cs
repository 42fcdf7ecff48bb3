// Stands in for DevExpress.XtraEditors.CheckButton: a SimpleButton that stays down while checked.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class CheckButton : SimpleButton
    {
        private bool isChecked;

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                if (value && GroupIndex != -1 && Parent != null)
                    foreach (Control c in Parent.Controls)
                        if (c != this && c is CheckButton other && other.GroupIndex == GroupIndex)
                            other.Checked = false;
                FlatStyle = value ? FlatStyle.Flat : FlatStyle.Standard;
                OnCheckedChanged(EventArgs.Empty);
            }
        }

        /// <summary>Check buttons of one parent with the same index (not -1) act as one group.</summary>
        public int GroupIndex { get; set; } = -1;
        public bool AllowAllUnchecked { get; set; }

        public event EventHandler CheckedChanged;

        protected virtual void OnCheckedChanged(EventArgs e)
        {
            CheckedChanged?.Invoke(this, e);
        }

        protected override void OnClick(EventArgs e)
        {
            if (!Checked || GroupIndex == -1 || AllowAllUnchecked) Checked = !Checked;
            base.OnClick(e);
        }
    }
}
