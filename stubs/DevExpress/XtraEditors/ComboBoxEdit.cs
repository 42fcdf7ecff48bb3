// Stands in for DevExpress.XtraEditors.ComboBoxEdit, built on a WinForms ComboBox.
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ComboBoxEdit : ComboBox, DevExpress.Utils.Win.IPopupControl
    {
        private readonly RepositoryItemComboBox properties;
        private bool syncing;

        public ComboBoxEdit()
        {
            properties = CreateRepositoryItem();
            properties.PropertiesChanged += (s, e) => ApplyProperties();
            properties.Appearance.Changed += (s, e) => properties.Appearance.ApplyTo(this);
            if (properties.DrawsItems) DrawMode = DrawMode.OwnerDrawFixed;
        }

        private object lastValue;
        private bool confirming;
        private object pendingValue;

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            if (e.Index < 0 || DrawMode == DrawMode.Normal) return;
            var state = (e.State & System.Windows.Forms.DrawItemState.Selected) != 0 ? DevExpress.XtraEditors.DrawItemState.Selected : DevExpress.XtraEditors.DrawItemState.None;
            var a = new ListBoxDrawItemEventArgs(new DevExpress.Utils.Drawing.GraphicsCache(e.Graphics), properties.AppearanceDropDown, e.Bounds, Items[e.Index], e.Index, state);
            properties.RaiseDropDownCustomDrawItem(a);
            if (a.Handled) return;
            e.DrawBackground();
            TextRenderer.DrawText(e.Graphics, Convert.ToString(Items[e.Index]), e.Font, e.Bounds, e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
        }

        /// <summary>The settings object: of the type registered under EditorTypeName, else a plain combo box item.</summary>
        protected virtual RepositoryItemComboBox CreateRepositoryItem()
        {
            var info = DevExpress.XtraEditors.Registrator.EditorRegistrationInfo.Default.Editors[EditorTypeName];
            if (info != null && typeof(RepositoryItemComboBox).IsAssignableFrom(info.PropertiesType))
                return (RepositoryItemComboBox)Activator.CreateInstance(info.PropertiesType);
            return new RepositoryItemComboBox();
        }

        public virtual string EditorTypeName => "ComboBoxEdit";

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemComboBox Properties => properties;

        public AppearanceObject Appearance => properties.Appearance;

        public virtual object EditValue
        {
            get { return SelectedItem ?? pendingValue ?? (DropDownStyle == ComboBoxStyle.DropDownList || Text.Length == 0 ? null : Text); }
            set
            {
                int i = value == null ? -1 : Items.IndexOf(value);
                if (i < 0 && value != null) i = Properties.Items.ToList().FindIndex(o => Equals(o, value) || Equals(Convert.ToString(o), Convert.ToString(value)));
                // A value set before its item is there is kept and selected once the item comes.
                pendingValue = i < 0 && DropDownStyle == ComboBoxStyle.DropDownList ? value : null;
                if (i >= 0 || DropDownStyle == ComboBoxStyle.DropDownList) SelectedIndex = i;
                else Text = Convert.ToString(value);
                OldEditValue = EditValue;
            }
        }

        /// <summary>The value as last validated (or set); DoValidate commits the current value.</summary>
        public object OldEditValue { get; private set; }

        /// <summary>
        /// Always returns true and runs no Validating handlers. In DevExpress, DoValidate returns
        /// false when validation fails.
        /// </summary>
        public bool DoValidate()
        {
            OldEditValue = EditValue;
            return true;
        }

        private ToolTipBinding toolTipBinding;
        private ToolTipBinding ToolTipBinding => toolTipBinding ?? (toolTipBinding = new ToolTipBinding(this));
        public string ToolTip { get { return ToolTipBinding.Text; } set { ToolTipBinding.Text = value; } }
        public string ToolTipTitle { get { return ToolTipBinding.Title; } set { ToolTipBinding.Title = value; } }
        public ToolTipController ToolTipController { get { return ToolTipBinding.Controller; } set { ToolTipBinding.Controller = value; } }

        public event EventHandler EditValueChanged;
        public event EventHandler Popup;
        public event CloseUpEventHandler CloseUp;
        public event System.ComponentModel.CancelEventHandler QueryPopUp;

        public System.Drawing.Size CalcBestSize() => GetPreferredSize(System.Drawing.Size.Empty);

        public bool IsPopupOpen => DroppedDown;

        public void ShowPopup() { DroppedDown = true; }

        public void ClosePopup() { DroppedDown = false; }

        protected override void OnDropDown(EventArgs e)
        {
            var q = new System.ComponentModel.CancelEventArgs();
            QueryPopUp?.Invoke(this, q);
            if (q.Cancel) { BeginInvoke((Action)(() => DroppedDown = false)); return; }
            base.OnDropDown(e);
            Popup?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);
            // The close mode is always Normal and the value is always accepted here. In
            // DevExpress, closing with Escape gives Cancel and does not accept the value.
            CloseUp?.Invoke(this, new CloseUpEventArgs(EditValue, true, PopupCloseMode.Normal));
        }

        private void ApplyProperties()
        {
            var p = properties;
            // A value set as text before its item was there is selected once the item comes.
            object typed = SelectedIndex < 0 && DropDownStyle != ComboBoxStyle.DropDownList && Text.Length > 0 ? Text : null;
            DropDownStyle = p.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            MaxDropDownItems = Math.Max(1, Math.Min(100, p.DropDownRows));
            DropDownWidth = Math.Max(1, Math.Max(Width, p.PopupFormMinSize.Width)); // WinForms takes no width below 1 (a combo not laid out yet is 0 wide)
            if (!Items.Cast<object>().SequenceEqual(p.Items))
            {
                object selected = SelectedItem;
                syncing = true;
                BeginUpdate();
                Items.Clear();
                Items.AddRange(p.Items.ToArray());
                EndUpdate();
                syncing = false;
                if (selected != null && Items.Contains(selected)) SelectedItem = selected;
            }
            if (pendingValue != null && SelectedIndex < 0 && Items.Contains(pendingValue))
            {
                syncing = true;
                SelectedItem = lastValue = OldEditValue = pendingValue;
                syncing = false;
                pendingValue = null;
            }
            if (typed != null && SelectedIndex < 0 && Items.Contains(typed))
            {
                syncing = true;
                SelectedItem = lastValue = OldEditValue = typed;
                syncing = false;
            }
        }

        protected override void OnValidated(EventArgs e)
        {
            base.OnValidated(e);
            DoValidate();
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (syncing) return;
            if (!ConfirmChange()) return;
            base.OnSelectedIndexChanged(e);
            RaiseEditValueChanged();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (!syncing && DropDownStyle != ComboBoxStyle.DropDownList && SelectedIndex < 0) RaiseEditValueChanged();
        }

        /// <summary>Asks the settings' EditValueChanging handlers; they may refuse the new value or put another.</summary>
        private bool ConfirmChange()
        {
            object now = SelectedItem;
            if (confirming || Equals(now, lastValue)) return true;
            var a = new ChangingEventArgs(lastValue, now);
            properties.RaiseEditValueChanging(a);
            object target = a.Cancel ? lastValue : a.NewValue;
            if (!Equals(target, now))
            {
                confirming = true;
                if (target != null && !Items.Contains(target)) properties.Items.Add(target);
                SelectedIndex = target == null ? -1 : Items.IndexOf(target);
                confirming = false;
                if (a.Cancel) return false;
            }
            lastValue = SelectedItem;
            return true;
        }

        private void RaiseEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            properties.RaiseEditValueChanged(this);
        }

        /// <summary>The dropdown's window: below the editor, as wide as it and DropDownHeight high.</summary>
        public Form GetPopupEditForm() => new Form { FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.Manual, Bounds = new System.Drawing.Rectangle(PointToScreen(new System.Drawing.Point(0, Height)), new System.Drawing.Size(Width, DropDownHeight)) };
        /// <summary>Lets handlers choose the text shown for an item.</summary>
        public event CustomDisplayTextEventHandler CustomDisplayText;

        protected override void OnFormat(ListControlConvertEventArgs e)
        {
            base.OnFormat(e);
            if (CustomDisplayText == null) return;
            var a = new CustomDisplayTextEventArgs(e.ListItem, Convert.ToString(e.Value));
            CustomDisplayText(this, a);
            e.Value = a.DisplayText;
        }

        /// <summary>The settings' DrawItem: items are then drawn by the handlers.</summary>
        public new event ListBoxDrawItemEventHandler DrawItem
        {
            add { properties.DrawItem += value; DrawMode = DrawMode.OwnerDrawFixed; }
            remove { properties.DrawItem -= value; }
        }

        /// <summary>An index outside the list selects nothing (-1), where WinForms would throw.</summary>
        public override int SelectedIndex
        {
            get { return base.SelectedIndex; }
            set { base.SelectedIndex = value >= -1 && value < Items.Count ? value : -1; }
        }

        /// <summary>Where the text goes: the client area left of the drop-down button.</summary>
        protected DevExpress.XtraEditors.ViewInfo.TextEditViewInfo ViewInfo
            => new DevExpress.XtraEditors.ViewInfo.TextEditViewInfo(properties) { Bounds = new System.Drawing.Rectangle(0, 0, Math.Max(0, ClientSize.Width - SystemInformation.VerticalScrollBarWidth), ClientSize.Height) };

        private DevExpress.XtraEditors.Popup.PopupListBoxForm popupWindow;

        public Form PopupWindow => popupWindow ?? (popupWindow = new DevExpress.XtraEditors.Popup.PopupListBoxForm(this));

        /// <summary>A read-only box keeps its value: no typing, no list.</summary>
        public bool ReadOnly
        {
            get => Properties.ReadOnly;
            // This also disables the control. In DevExpress, a read-only editor stays enabled and
            // can still take focus.
            set { Properties.ReadOnly = value; Enabled = !value; }
        }
    }
}
