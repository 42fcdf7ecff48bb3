// Stands in for Microsoft.Web.WebView2.Core.CoreWebView2 (WebView2): keeps the history; a file URL starts a download.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2
    {
        private readonly List<string> history = new List<string>();
        private int position = -1;
        private readonly Action changed;

        public CoreWebView2Environment Environment { get; }
        public CoreWebView2Settings Settings { get; } = new CoreWebView2Settings();
        public string Source { get { return position < 0 ? "about:blank" : history[position]; } }
        public bool CanGoBack { get { return position > 0; } }
        public bool CanGoForward { get { return position < history.Count - 1; } }

        public event EventHandler<CoreWebView2NavigationStartingEventArgs> NavigationStarting;
        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;
        public event EventHandler<CoreWebView2DownloadStartingEventArgs> DownloadStarting;

        internal CoreWebView2(CoreWebView2Environment environment, Action changed)
        {
            Environment = environment;
            this.changed = changed;
        }

        /// <summary>
        /// Raises its events before returning, unlike WebView2, where navigation runs
        /// asynchronously.
        /// </summary>
        public void Navigate(string uri)
        {
            var starting = new CoreWebView2NavigationStartingEventArgs(uri);
            NavigationStarting?.Invoke(this, starting);
            if (starting.Cancel)
                return;

            Uri parsed;
            // An existing local file is downloaded here, whereas WebView2 displays file types it
            // can show.
            if (System.Uri.TryCreate(uri, UriKind.Absolute, out parsed) && parsed.IsFile && File.Exists(parsed.LocalPath))
            {
                // A file is downloaded, and the page shown stays as it was.
                Download(uri, parsed.LocalPath);
                NavigationCompleted?.Invoke(this, new CoreWebView2NavigationCompletedEventArgs(true));
                return;
            }

            history.RemoveRange(position + 1, history.Count - position - 1);
            history.Add(uri);
            position++;
            Completed(parsed != null && parsed.IsFile && Directory.Exists(parsed.LocalPath));
        }

        public void GoBack()
        {
            if (!CanGoBack) return;
            position--;
            Completed(true);
        }

        public void GoForward()
        {
            if (!CanGoForward) return;
            position++;
            Completed(true);
        }

        private void Completed(bool success)
        {
            changed?.Invoke();
            NavigationCompleted?.Invoke(this, new CoreWebView2NavigationCompletedEventArgs(success));
        }

        private void Download(string uri, string localPath)
        {
            var folder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), "Downloads");
            var operation = new CoreWebView2DownloadOperation(uri, localPath, Path.Combine(folder, Path.GetFileName(localPath)));
            var args = new CoreWebView2DownloadStartingEventArgs(operation);
            DownloadStarting?.Invoke(this, args);
            if (!args.Cancel)
                operation.Run();
        }
    }
}
