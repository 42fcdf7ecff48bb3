// Stands in for DevExpress.XtraEditors.Repository.RepositoryItem: the settings object behind an editor's Properties.
using System;
using System.ComponentModel;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        private bool readOnly;

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public AppearanceObject AppearanceReadOnly { get; } = new AppearanceObject();
        public bool AutoHeight { get; set; } = true;
        public bool AllowFocused { get; set; } = true;
        public string Name { get; set; }

        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; OnPropertiesChanged(); }
        }

        /// <summary>Raised when a value that the owning editor shows changes.</summary>
        public event EventHandler PropertiesChanged;

        public event EventHandler EditValueChanged;

        private int updating;

        public void BeginUpdate() { updating++; }

        public void EndUpdate() { if (--updating <= 0) { updating = 0; OnPropertiesChanged(); } }

        /// <summary>Copies the settings of another item of the same kind.</summary>
        public virtual void Assign(RepositoryItem item)
        {
            if (item == null) return;
            readOnly = item.readOnly;
            AutoHeight = item.AutoHeight;
            AllowFocused = item.AllowFocused;
            OnPropertiesChanged();
        }

        public void BeginInit() { }

        public void EndInit() { OnPropertiesChanged(); }

        protected void OnPropertiesChanged()
        {
            if (updating > 0) return;
            PropertiesChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Called by the owning editor, or by a grid cell using this item, when its value changed.</summary>
        public void RaiseEditValueChanged(object sender)
        {
            EditValueChanged?.Invoke(sender, EventArgs.Empty);
        }

        public event System.Windows.Forms.KeyEventHandler KeyDown;
        public event System.Windows.Forms.KeyEventHandler KeyUp;
        public event EventHandler Leave;
        public event DevExpress.XtraEditors.Controls.ChangingEventHandler EditValueChanging;

        /// <summary>Called by an editor using this item: passes its key, leave and changing events on.</summary>
        internal void RaiseKeyDown(object sender, System.Windows.Forms.KeyEventArgs e) => KeyDown?.Invoke(sender, e);
        internal void RaiseKeyUp(object sender, System.Windows.Forms.KeyEventArgs e) => KeyUp?.Invoke(sender, e);
        internal void RaiseLeave(object sender) => Leave?.Invoke(sender, EventArgs.Empty);
        internal void RaiseEditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e) => EditValueChanging?.Invoke(sender, e);
    }
}
