// Stands in for DevExpress.XtraEditors.DropDownArrowStyle.
namespace DevExpress.XtraEditors
{
    public enum DropDownArrowStyle { Default, SplitButton, Show, Hide }
}
