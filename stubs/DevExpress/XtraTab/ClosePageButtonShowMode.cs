// Stands in for DevExpress.XtraTab.ClosePageButtonShowMode.
namespace DevExpress.XtraTab
{
    public enum ClosePageButtonShowMode { Default, InActiveTabPageHeader, InActiveTabPageAndTabControlHeader, InAllTabPageHeaders, InAllTabPagesAndTabControlHeader, InTabControlHeader, InActiveTabPageHeaderAndOnMouseHover }
}
