// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemComboBox: the settings of a ComboBoxEdit.
using DevExpress.Utils;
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

        public bool Sorted { get; set; }
        public bool ImmediatePopup { get; set; }

        public virtual string EditorTypeName => "ComboBoxEdit";
    }
}
