// Stands in for Microsoft.Web.WebView2.Core.CoreWebView2DownloadStartingEventArgs (WebView2).
using System;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2DownloadStartingEventArgs : EventArgs
    {
        public CoreWebView2DownloadOperation DownloadOperation { get; }
        public bool Cancel { get; set; }
        public bool Handled { get; set; }

        /// <summary>Where the file is saved; a handler may change it before the download runs.</summary>
        public string ResultFilePath
        {
            get { return DownloadOperation.ResultFilePath; }
            set { DownloadOperation.ResultFilePath = value; }
        }

        internal CoreWebView2DownloadStartingEventArgs(CoreWebView2DownloadOperation operation)
        {
            DownloadOperation = operation;
        }
    }
}
