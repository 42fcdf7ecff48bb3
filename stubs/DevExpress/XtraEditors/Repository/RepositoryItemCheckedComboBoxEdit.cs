// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit: the settings and checkable items of a CheckedComboBoxEdit.
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemCheckedComboBoxEdit : RepositoryItemComboBox
    {
        private readonly CheckedListBox list = new CheckedListBox();

        /// <summary>The items with their check states.</summary>
        public new CheckedListBoxItemCollection Items => new CheckedListBoxItemCollection(list);

        public bool SelectAllItemVisible { get; set; } = true;
    }
}
