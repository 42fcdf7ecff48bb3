// Stands in for DevExpress.XtraEditors.CheckedComboBoxEdit: a ComboBoxEdit (one item checked at a time here).
namespace DevExpress.XtraEditors
{
    public class CheckedComboBoxEdit : ComboBoxEdit { }
}
