// Stands in for DevExpress.XtraEditors.SplitPanelVisibility.
namespace DevExpress.XtraEditors
{
    public enum SplitPanelVisibility { Both, Panel1, Panel2 }
}
