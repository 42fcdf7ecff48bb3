// Stands in for Microsoft.Web.WebView2.WinForms.CoreWebView2CreationProperties (WebView2).
namespace Microsoft.Web.WebView2.WinForms
{
    public class CoreWebView2CreationProperties
    {
        public string UserDataFolder { get; set; }
    }
}
