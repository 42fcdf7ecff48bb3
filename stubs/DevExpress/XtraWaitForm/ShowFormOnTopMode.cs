// Stands in for DevExpress.XtraWaitForm.ShowFormOnTopMode.
namespace DevExpress.XtraWaitForm
{
    public enum ShowFormOnTopMode { Default, ObsoleteAboveAll, AboveParent, AboveAll }
}
