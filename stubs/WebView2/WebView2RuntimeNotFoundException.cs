// Stands in for Microsoft.Web.WebView2.Core.WebView2RuntimeNotFoundException (WebView2).
using System;

namespace Microsoft.Web.WebView2.Core
{
    public class WebView2RuntimeNotFoundException : Exception
    {
        public WebView2RuntimeNotFoundException(string message) : base(message) { }
    }
}
