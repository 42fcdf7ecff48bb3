// Stands in for DevExpress.XtraEditors.RadioGroupItemsLayout.
namespace DevExpress.XtraEditors
{
    public enum RadioGroupItemsLayout { Default, Column, Flow }
}
