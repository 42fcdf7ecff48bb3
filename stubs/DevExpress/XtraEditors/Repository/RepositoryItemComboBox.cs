// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemComboBox: the settings of a ComboBoxEdit.
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        private int dropDownRows = 7;

        public RepositoryItemComboBox()
        {
            Items.Changed += (s, e) => OnPropertiesChanged();
        }

        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
        public AppearanceObject AppearanceDropDown { get; } = new AppearanceObject();

        public int DropDownRows
        {
            get { return dropDownRows; }
            set { dropDownRows = value; OnPropertiesChanged(); }
        }

        private System.Drawing.Size popupFormMinSize;

        /// <summary>The smallest size of the drop-down list; its width widens the list.</summary>
        public System.Drawing.Size PopupFormMinSize
        {
            get { return popupFormMinSize; }
            set { popupFormMinSize = value; OnPropertiesChanged(); }
        }

        public bool Sorted { get; set; }
        public bool HideSelection { get; set; } = true;
        public bool ImmediatePopup { get; set; }

        public virtual string EditorTypeName => "ComboBoxEdit";

        public event ListBoxDrawItemEventHandler DropDownCustomDrawItem;
        public event ListBoxDrawItemEventHandler DrawItem;
        public event ChangingEventHandler EditValueChanging;

        /// <summary>Whether items are drawn by handlers or an override rather than by the list.</summary>
        internal bool DrawsItems => DropDownCustomDrawItem != null || DrawItem != null
            || GetType().GetMethod(nameof(RaiseDropDownCustomDrawItem), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).DeclaringType != typeof(RepositoryItemComboBox);

        protected internal virtual void RaiseDropDownCustomDrawItem(ListBoxDrawItemEventArgs e)
        {
            DropDownCustomDrawItem?.Invoke(this, e);
            if (!e.Handled) DrawItem?.Invoke(this, e);
        }

        protected internal virtual void RaiseEditValueChanging(ChangingEventArgs e)
        {
            EditValueChanging?.Invoke(this, e);
        }

        /// <summary>
        /// Beyond the base, only Items, DropDownRows and TextEditStyle are copied, while DevExpress
        /// copies every setting.
        /// </summary>
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (!(item is RepositoryItemComboBox source)) return;
            Items.BeginUpdate();
            Items.Clear();
            foreach (var i in source.Items) Items.Add(i);
            Items.EndUpdate();
            DropDownRows = source.DropDownRows;
            TextEditStyle = source.TextEditStyle;
        }

        /// <summary>The size the drop-down list opens with; empty until set.</summary>
        public System.Drawing.Size PopupFormSize { get; set; }
    }
}
