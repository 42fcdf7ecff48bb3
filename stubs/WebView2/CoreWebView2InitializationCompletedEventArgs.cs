// Stands in for Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs (WebView2).
using System;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2InitializationCompletedEventArgs : EventArgs
    {
        public bool IsSuccess { get; }

        internal CoreWebView2InitializationCompletedEventArgs(bool isSuccess)
        {
            IsSuccess = isSuccess;
        }
    }
}
