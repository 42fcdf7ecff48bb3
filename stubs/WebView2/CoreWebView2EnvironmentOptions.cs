// Stands in for Microsoft.Web.WebView2.Core.CoreWebView2EnvironmentOptions (WebView2).
namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2EnvironmentOptions
    {
        public bool AllowSingleSignOnUsingOSPrimaryAccount { get; set; }
    }
}
