// Stands in for DevExpress.XtraEditors.PopupCloseMode.
namespace DevExpress.XtraEditors
{
    public enum PopupCloseMode { Normal, Cancel, Immediate, CloseUpKey, ButtonClick }
}
