// Stands in for DevExpress.XtraTab.ViewInfo.XtraTabHitTest.
namespace DevExpress.XtraTab.ViewInfo
{
    public enum XtraTabHitTest { None, PageHeader, PageClient, PageHeaderButtons }
}
