// Stands in for Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs (WebView2).
using System;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2NavigationCompletedEventArgs : EventArgs
    {
        public bool IsSuccess { get; }

        internal CoreWebView2NavigationCompletedEventArgs(bool isSuccess)
        {
            IsSuccess = isSuccess;
        }
    }
}
