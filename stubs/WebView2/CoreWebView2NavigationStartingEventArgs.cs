// Stands in for Microsoft.Web.WebView2.Core.CoreWebView2NavigationStartingEventArgs (WebView2).
using System;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2NavigationStartingEventArgs : EventArgs
    {
        public string Uri { get; }
        public bool Cancel { get; set; }

        internal CoreWebView2NavigationStartingEventArgs(string uri)
        {
            Uri = uri;
        }
    }
}
