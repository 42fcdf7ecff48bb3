// Stands in for DevExpress.XtraTab.CustomHeaderButtonEventHandler.
namespace DevExpress.XtraTab
{
    public delegate void CustomHeaderButtonEventHandler(object sender, CustomHeaderButtonEventArgs e);
}
