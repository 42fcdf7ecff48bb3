/*
 * Hosts one site in a WebView2 control whose core is created only on the first ReloadIfRequired
 * call, using the environment passed to the constructor, and which navigates to the site URL once
 * that initialization succeeds. Navigation start and completion events run the marquee bar and
 * recolor the arrow labels, and clicking the labels moves through history. Downloads started in
 * the page are kept in a list while they run, and their start, progress and completion are passed
 * on through the two public events. If initialization fails, initialized stays false, so the next
 * ReloadIfRequired call starts it again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using DevExpress.XtraEditors;

namespace telteZo.Modules.ImageWizard
{
    /// <summary>
    /// One page per site: a WebView2 with back/forward labels and a marquee bar, which forwards its
    /// download events to the owner.
    /// </summary>
    public class BrowserPage : UserControl
    {
        public event EventHandler<CoreWebView2DownloadStartingEventArgs> DownloadStarting;
        public event EventHandler<CoreWebView2DownloadOperation> DownloadBytesReceivedChanged;

        /// <summary>
        /// ShowAlways lets the arrow tooltips appear even when the containing window is not active.
        /// </summary>
        private ToolTip tooltip = new ToolTip { ShowAlways = true, BackColor = Color.LightGray };
        private string auth;

        /// <summary>
        /// Write-only properties that only set the tooltip text on the labels; the visible arrow
        /// glyphs never change.
        /// </summary>
        public string ForwardLabel { set => tooltip.SetToolTip(forwardButton, value); }
        public string BackLabel { set => tooltip.SetToolTip(backButton, value); }

        /// <summary>
        /// Holds the start URL, including any timestamp parameter added by the constructor; both
        /// the first navigation and later reloads use it.
        /// </summary>
        public string Url { get; private set; }

        private CoreWebView2Environment environment;
        private CoreWebView2 coreWebView2;
        private bool initialized = false;

        /// <summary>
        /// Holds only downloads still in progress. Each is removed once its state leaves
        /// InProgress.
        /// </summary>
        private List<CoreWebView2DownloadOperation> downloads = new List<CoreWebView2DownloadOperation>();

        private System.ComponentModel.IContainer components = null;
        private WebView2 webView2;
        private Panel navigationPanel;
        private Label backButton;
        private Label forwardButton;
        private MarqueeProgressBarControl progress;
        private Panel webViewPanel;

        /// <summary>
        /// The environment is passed in rather than created here. The view stays hidden until its
        /// core has finished initializing.
        /// </summary>
        public BrowserPage(Site site, CoreWebView2Environment environment)
        {
            InitializeComponent();

            Url = site.Url;
            this.environment = environment;

            if (site.AddQueryParameter)
            {
                // Appends with "&" when the URL already has a query and "?" otherwise, so
                // "site/?q=1" becomes "site/?q=1&telteZoimg=<seconds>".
                Url += (Url.IndexOf("?", StringComparison.Ordinal) != -1 ? "&" : "?") + $"telteZoimg={DateTimeOffset.UtcNow.ToUnixTimeSeconds()}";
            }

            auth = site.Auth;

            GotFocus += BrowserPage_GotFocus;
            // Overrides the White set in InitializeComponent, matching the page's DarkGray
            // background.
            webView2.DefaultBackgroundColor = Color.DarkGray;
            webView2.CoreWebView2InitializationCompleted += WebView2_CoreWebView2InitializationCompleted;
            webView2.Visible = false;
        }

        /// <summary>
        /// The first call only starts asynchronous initialization, and navigation happens in the
        /// completion handler. Later calls return to the start URL only when the current page
        /// begins with the site's auth prefix.
        /// </summary>
        public void ReloadIfRequired()
        {
            if (!initialized)
            {
                // The task is not awaited; the CoreWebView2InitializationCompleted handler deals
                // with both success and failure.
                webView2.EnsureCoreWebView2Async(environment);
                return;
            }

            // A blank auth turns this off; otherwise a page that has moved to a URL starting with
            // auth is sent back to the start URL.
            if (coreWebView2 != null && !string.IsNullOrWhiteSpace(auth) && coreWebView2.Source.StartsWith(auth))
            {
                coreWebView2.Navigate(Url);
            }
        }

        /// <summary>
        /// Handlers are attached before the first Navigate, so the initial load already drives the
        /// progress bar and buttons. initialized is set only here.
        /// </summary>
        private void WebView2_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            // On failure nothing is attached and the view stays hidden, so only the DarkGray page
            // background shows.
            if (!e.IsSuccess)
            {
                return;
            }
            coreWebView2 = webView2.CoreWebView2;
            coreWebView2.Settings.AreDefaultContextMenusEnabled = true;
            coreWebView2.Settings.IsPasswordAutosaveEnabled = true;
            coreWebView2.NavigationStarting += CoreWebView2_NavigationStarting;
            coreWebView2.NavigationCompleted += CoreWebView2_NavigationCompleted;
            coreWebView2.DownloadStarting += CoreWebView2_DownloadStarting;
            initialized = true;
            // The view is shown only now, so the user never sees an uninitialized control.
            webView2.Visible = true;
            coreWebView2.Navigate(Url);
        }

        private void CoreWebView2_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // Runs for both successful and failed navigations, so the bar never keeps spinning
            // after a load ends.
            StopProgress();
            UpdateButtons();
        }

        private void CoreWebView2_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            StartProgress();
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            // Silver marks a direction with no history. White marks one that can be used.
            backButton.ForeColor = webView2.CanGoBack ? Color.White : Color.Silver;
            forwardButton.ForeColor = webView2.CanGoForward ? Color.White : Color.Silver;
        }

        /// <summary>
        /// The operation is tracked and its handlers attached before subscribers are notified.
        /// </summary>
        private void CoreWebView2_DownloadStarting(object sender, CoreWebView2DownloadStartingEventArgs e)
        {
            var downloadOperation = e.DownloadOperation;
            downloads.Add(downloadOperation);
            downloadOperation.BytesReceivedChanged += Download_BytesReceivedChanged;
            downloadOperation.StateChanged += Download_StateChanged;
            // Subscribers receive the CoreWebView2 as sender, not this control.
            DownloadStarting?.Invoke(sender, e);
        }

        private void Download_BytesReceivedChanged(object sender, object e)
        {
            // Unlike DownloadStarting, this passes this control as sender and the operation itself
            // as the event argument.
            DownloadBytesReceivedChanged?.Invoke(this, sender as CoreWebView2DownloadOperation);
        }

        private void Download_StateChanged(object sender, object e)
        {
            var downloadOperation = (CoreWebView2DownloadOperation)sender;
            // Raises one final progress event on completion, so listeners see the finished byte
            // count.
            if (downloadOperation.State == CoreWebView2DownloadState.Completed)
            {
                DownloadBytesReceivedChanged?.Invoke(this, sender as CoreWebView2DownloadOperation);
            }
            // Every final state ends tracking, so the list never keeps finished, cancelled or
            // interrupted operations.
            if (downloadOperation.State != CoreWebView2DownloadState.InProgress)
            {
                // Operation State changed to Completed, Cancelled or Interrupted
                downloads.Remove(downloadOperation);
            }
        }

        private void BrowserPage_GotFocus(object sender, EventArgs e)
        {
            // Passes focus on to the browser so keyboard input reaches the page instead of the
            // container.
            webView2.Focus();
        }

        private void StartProgress()
        {
            progress.Visible = true;
            progress.Properties.Stopped = false;
        }

        private void StopProgress()
        {
            progress.Visible = false;
            progress.Properties.Stopped = true;
        }

        private void BackButton_Click(object sender, EventArgs e)
        {
            // The labels stay clickable while Silver, so this check keeps GoBack from being called
            // without history.
            if (webView2.CanGoBack)
            {
                webView2.GoBack();
            }
        }

        private void ForwardButton_Click(object sender, EventArgs e)
        {
            // Same guard as the back label, for forward history.
            if (webView2.CanGoForward)
            {
                webView2.GoForward();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The top bar is 27 pixels high, and its two arrow labels act as buttons. The fill panel
        /// is added before the top-docked bar, so the bar takes its strip first and the browser
        /// fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            webView2 = new WebView2();
            navigationPanel = new Panel();
            progress = new MarqueeProgressBarControl();
            backButton = new Label();
            forwardButton = new Label();
            webViewPanel = new Panel();
            ((System.ComponentModel.ISupportInitialize)webView2).BeginInit();
            navigationPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)progress.Properties).BeginInit();
            webViewPanel.SuspendLayout();
            SuspendLayout();

            // webView2
            webView2.AllowExternalDrop = true;
            webView2.CreationProperties = null;
            webView2.DefaultBackgroundColor = Color.White;
            webView2.Dock = DockStyle.Fill;
            webView2.Location = new Point(0, 0);
            webView2.Name = "webView2";
            webView2.Size = new Size(1005, 504);
            webView2.TabIndex = 2;
            webView2.ZoomFactor = 1D;

            // navigationPanel
            navigationPanel.Controls.Add(progress);
            navigationPanel.Controls.Add(backButton);
            navigationPanel.Controls.Add(forwardButton);
            navigationPanel.Dock = DockStyle.Top;
            navigationPanel.Location = new Point(0, 0);
            navigationPanel.Margin = new Padding(0);
            navigationPanel.Name = "navigationPanel";
            navigationPanel.Size = new Size(1005, 27);
            navigationPanel.TabIndex = 25;

            // progress
            progress.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            progress.EditValue = "";
            progress.Location = new Point(67, 10);
            progress.Name = "progress";
            progress.Properties.Appearance.BackColor = Color.White;
            progress.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            progress.Properties.EndColor = Color.FromArgb(192, 42, 38);
            progress.Properties.StartColor = Color.FromArgb(192, 42, 38);
            progress.Size = new Size(935, 8);
            progress.TabIndex = 23;

            // backButton
            backButton.AutoSize = true;
            backButton.Cursor = Cursors.Hand;
            backButton.Font = new Font("Segoe UI Symbol", 18F, FontStyle.Bold, GraphicsUnit.Point, 0);
            backButton.ForeColor = Color.Silver;
            backButton.Location = new Point(-1, -5);
            backButton.Name = "backButton";
            backButton.Size = new Size(37, 32);
            backButton.TabIndex = 0;
            backButton.Text = "←";
            backButton.Click += BackButton_Click;

            // forwardButton
            forwardButton.AutoSize = true;
            forwardButton.Cursor = Cursors.Hand;
            forwardButton.Font = new Font("Segoe UI Symbol", 18F, FontStyle.Bold, GraphicsUnit.Point, 0);
            forwardButton.ForeColor = Color.Silver;
            forwardButton.Location = new Point(34, -5);
            forwardButton.Name = "forwardButton";
            forwardButton.Size = new Size(37, 32);
            forwardButton.TabIndex = 1;
            forwardButton.Text = "→";
            forwardButton.Click += ForwardButton_Click;

            // webViewPanel
            webViewPanel.Controls.Add(webView2);
            webViewPanel.Dock = DockStyle.Fill;
            webViewPanel.Location = new Point(0, 27);
            webViewPanel.Name = "webViewPanel";
            webViewPanel.Size = new Size(1005, 504);
            webViewPanel.TabIndex = 26;

            // BrowserPage
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.DarkGray;
            Controls.Add(webViewPanel);
            Controls.Add(navigationPanel);
            Name = "BrowserPage";
            Size = new Size(1005, 531);

            ((System.ComponentModel.ISupportInitialize)webView2).EndInit();
            navigationPanel.ResumeLayout(false);
            navigationPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)progress.Properties).EndInit();
            webViewPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
