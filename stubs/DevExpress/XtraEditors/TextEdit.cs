// Stands in for DevExpress.XtraEditors.TextEdit, built on a WinForms TextBox.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class TextEdit : TextBox
    {
        private readonly RepositoryItem properties;

        public TextEdit()
        {
            properties = CreateRepositoryItem();
            properties.PropertiesChanged += (s, e) => ApplyProperties();
            properties.Appearance.Changed += (s, e) => properties.Appearance.ApplyTo(this);
        }

        protected virtual RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemTextEdit();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)properties;

        public AppearanceObject Appearance => properties.Appearance;

        /// <summary>The inner text box; here the editor is the text box itself.</summary>
        public TextEdit MaskBox => this;

        /// <summary>
        /// Reads back as text here, unlike DevExpress, which returns the object that was set.
        /// </summary>
        public virtual object EditValue
        {
            get { return Text; }
            set { Text = value == null || value == DBNull.Value ? "" : Convert.ToString(value); }
        }

        private ToolTipBinding toolTipBinding;
        private ToolTipBinding ToolTipBinding => toolTipBinding ?? (toolTipBinding = new ToolTipBinding(this));
        public string ToolTip { get { return ToolTipBinding.Text; } set { ToolTipBinding.Text = value; } }
        public string ToolTipTitle { get { return ToolTipBinding.Title; } set { ToolTipBinding.Title = value; } }
        public ToolTipController ToolTipController { get { return ToolTipBinding.Controller; } set { ToolTipBinding.Controller = value; } }

        public bool IsModified { get; set; }

        public event EventHandler EditValueChanged;

        protected virtual void ApplyProperties()
        {
            var p = Properties;
            // DevExpress treats a MaxLength of 0 as no limit; here 0 gives the TextBox default of
            // 32767.
            MaxLength = p.MaxLength > 0 ? p.MaxLength : 32767;
            UseSystemPasswordChar = p.UseSystemPasswordChar;
            PasswordChar = p.PasswordChar;
            ReadOnly = p.ReadOnly;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            var a = new DevExpress.XtraEditors.Controls.ChangingEventArgs(lastText, Text);
            EditValueChanging?.Invoke(this, a);
            properties.RaiseEditValueChanging(this, a);
            if (a.Cancel) { Text = lastText; return; }
            lastText = Text;
            base.OnTextChanged(e);
            IsModified = true;
            OnEditValueChanged();
        }

        protected void OnEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            properties.RaiseEditValueChanged(this);
        }
    
        /// <summary>The value the editor held when editing began.</summary>
        public object OldEditValue { get; set; }

        private string lastText = "";

        public event DevExpress.XtraEditors.Controls.ChangingEventHandler EditValueChanging;

        public int MaskBoxSelectionStart => SelectionStart;

        protected override void OnKeyDown(KeyEventArgs e) { base.OnKeyDown(e); properties.RaiseKeyDown(this, e); }
        protected override void OnKeyUp(KeyEventArgs e) { base.OnKeyUp(e); properties.RaiseKeyUp(this, e); }
        protected override void OnLeave(EventArgs e) { base.OnLeave(e); properties.RaiseLeave(this); }
    }
}
