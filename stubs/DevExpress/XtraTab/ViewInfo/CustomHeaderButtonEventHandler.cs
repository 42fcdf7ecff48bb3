// Stands in for DevExpress.XtraTab.ViewInfo.CustomHeaderButtonEventHandler.
namespace DevExpress.XtraTab.ViewInfo
{
    public delegate void CustomHeaderButtonEventHandler(object sender, CustomHeaderButtonEventArgs e);
}
