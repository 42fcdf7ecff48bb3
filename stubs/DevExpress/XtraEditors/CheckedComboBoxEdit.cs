// Stands in for DevExpress.XtraEditors.CheckedComboBoxEdit: a ComboBoxEdit whose items can be checked.
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class CheckedComboBoxEdit : ComboBoxEdit
    {
        protected override RepositoryItemComboBox CreateRepositoryItem() => new RepositoryItemCheckedComboBoxEdit();

        public new RepositoryItemCheckedComboBoxEdit Properties => (RepositoryItemCheckedComboBoxEdit)base.Properties;
    }
}
