// Stands in for Microsoft.Web.WebView2.Core.CoreWebView2DownloadState (WebView2).
namespace Microsoft.Web.WebView2.Core
{
    public enum CoreWebView2DownloadState
    {
        InProgress,
        Interrupted,
        Completed
    }
}
