// Stands in for Microsoft.Web.WebView2.WinForms.WebView2 (WebView2): a plain control that shows the current address.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : Control, ISupportInitialize
    {
        public bool AllowExternalDrop { get; set; }
        public CoreWebView2CreationProperties CreationProperties { get; set; }
        public double ZoomFactor { get; set; } = 1d;
        public CoreWebView2 CoreWebView2 { get; private set; }

        public Color DefaultBackgroundColor
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        public bool CanGoBack { get { return CoreWebView2 != null && CoreWebView2.CanGoBack; } }
        public bool CanGoForward { get { return CoreWebView2 != null && CoreWebView2.CanGoForward; } }

        public event EventHandler<CoreWebView2InitializationCompletedEventArgs> CoreWebView2InitializationCompleted;

        /// <summary>
        /// Needs no installed runtime, unlike WebView2, which throws
        /// WebView2RuntimeNotFoundException here when none is found.
        /// </summary>
        public async Task EnsureCoreWebView2Async(CoreWebView2Environment environment = null)
        {
            if (CoreWebView2 != null)
                return;
            environment = environment ?? await CoreWebView2Environment.CreateAsync(null, CreationProperties?.UserDataFolder);
            CoreWebView2 = new CoreWebView2(environment, Invalidate);
            CoreWebView2InitializationCompleted?.Invoke(this, new CoreWebView2InitializationCompletedEventArgs(true));
        }

        public void GoBack()
        {
            CoreWebView2?.GoBack();
        }

        public void GoForward()
        {
            CoreWebView2?.GoForward();
        }

        public void BeginInit() { }

        public void EndInit() { }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (CoreWebView2 != null)
                TextRenderer.DrawText(e.Graphics, CoreWebView2.Source, Font, ClientRectangle, ForeColor, TextFormatFlags.Left | TextFormatFlags.Top);
        }
    }
}
