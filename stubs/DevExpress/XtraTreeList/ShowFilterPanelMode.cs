// Stands in for DevExpress.XtraTreeList.ShowFilterPanelMode.
namespace DevExpress.XtraTreeList
{
    public enum ShowFilterPanelMode { Default, ShowAlways, Never }
}
