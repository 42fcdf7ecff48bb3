// Stands in for Microsoft.Web.WebView2.Core.CoreWebView2DownloadOperation (WebView2): copies a local file in chunks.
using System;
using System.IO;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2DownloadOperation
    {
        private readonly string sourcePath;

        public string Uri { get; }
        public string MimeType { get; }
        public string ResultFilePath { get; internal set; }
        public ulong? TotalBytesToReceive { get; }
        public long BytesReceived { get; private set; }
        public CoreWebView2DownloadState State { get; private set; }

        public event EventHandler<object> BytesReceivedChanged;
        public event EventHandler<object> StateChanged;

        internal CoreWebView2DownloadOperation(string uri, string sourcePath, string resultFilePath)
        {
            Uri = uri;
            this.sourcePath = sourcePath;
            ResultFilePath = resultFilePath;
            MimeType = System.Web.MimeMapping.GetMimeMapping(sourcePath);
            TotalBytesToReceive = (ulong)new FileInfo(sourcePath).Length;
            State = CoreWebView2DownloadState.InProgress;
        }

        /// <summary>Copies the source to ResultFilePath, reporting each chunk; a failure interrupts the download.</summary>
        internal void Run()
        {
            // Copies to the end before returning; in WebView2 a download proceeds in the
            // background.
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(ResultFilePath));
                using (var source = File.OpenRead(sourcePath))
                using (var target = File.Create(ResultFilePath))
                {
                    var buffer = new byte[64 * 1024];
                    int read;
                    while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        target.Write(buffer, 0, read);
                        BytesReceived += read;
                        BytesReceivedChanged?.Invoke(this, null);
                    }
                }
                State = CoreWebView2DownloadState.Completed;
            }
            catch (IOException)
            {
                State = CoreWebView2DownloadState.Interrupted;
            }
            catch (UnauthorizedAccessException)
            {
                State = CoreWebView2DownloadState.Interrupted;
            }
            StateChanged?.Invoke(this, null);
        }
    }
}
