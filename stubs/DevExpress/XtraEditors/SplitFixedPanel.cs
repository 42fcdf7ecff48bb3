// Stands in for DevExpress.XtraEditors.SplitFixedPanel.
namespace DevExpress.XtraEditors
{
    public enum SplitFixedPanel { None, Panel1, Panel2 }
}
