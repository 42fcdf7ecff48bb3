// Stands in for DevExpress.XtraTab.XtraTabPageImageOptions: the image of a tab page's header (plain state).
namespace DevExpress.XtraTab
{
    public class XtraTabPageImageOptions
    {
        public System.Drawing.Image Image { get; set; }
    }
}
