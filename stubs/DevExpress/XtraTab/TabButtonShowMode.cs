// Stands in for DevExpress.XtraTab.TabButtonShowMode.
namespace DevExpress.XtraTab
{
    public enum TabButtonShowMode { Default, Always, WhenNeeded, Never }
}
