// Stands in for Microsoft.Web.WebView2.Core.CoreWebView2Settings (WebView2).
namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2Settings
    {
        public bool AreDefaultContextMenusEnabled { get; set; } = true;
        public bool IsPasswordAutosaveEnabled { get; set; }
    }
}
