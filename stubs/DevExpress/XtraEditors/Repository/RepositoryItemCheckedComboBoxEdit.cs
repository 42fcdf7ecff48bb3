// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit: the settings of a CheckedComboBoxEdit, its items with check marks.
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemCheckedComboBoxEdit : RepositoryItemComboBox
    {
        public new CheckedListBoxItemCollection Items { get; } = new CheckedListBoxItemCollection(new CheckedListBox());

        public bool SelectAllItemVisible { get; set; } = true;
    }
}
