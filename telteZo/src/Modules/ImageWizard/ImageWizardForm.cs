/*
 * Hosts one browser tab per site and collects the image files the user downloads from them, then
 * writes the paths of the checked ones to a text file for the caller. All tab pages share one
 * WebView2 environment created in Load. Each page's download events come to this form, which
 * either saves an image or zip download under a new unique name in the downloads folder and lists
 * it in the side panel, or cancels it. When a zip finishes, the images inside it are listed in its
 * place. Insert writes the checked paths, one per line, to the path given to the constructor;
 * closing any other way with finished downloads asks before discarding them.
 */
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraTab.Drawing;
using DevExpress.XtraTab.Registrator;
using Microsoft.Web.WebView2.Core;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Properties;
using telteZo.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows.Forms;
using System.Xml;

namespace telteZo.Modules.ImageWizard
{
    public partial class ImageWizardForm : XtraForm
    {
        static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.ImageWizard.ImageWizardForm));

        /// <summary>
        /// Extensions accepted for downloads and picked out of extracted zips; every comparison
        /// lowercases the extension first, so entries must stay lower-case.
        /// </summary>
        static string[] imageExts = new string[] { ".jpg", ".jpeg", ".png", ".bmp", ".gif", ".tif", ".tiff", ".svg", ".emf" };
        List<Site> sites;
        int selectedIndex;
        string tempPath;

        /// <summary>
        /// Builds a new list on each access from the panel's children, in panel order; new direct
        /// downloads are moved to index 0, so the newest comes first.
        /// </summary>
        List<ImageWizardDownload> Downloads => downloadsPanel.Controls.OfType<ImageWizardDownload>().ToList();

        /// <summary>
        /// Only stores the sites and index; the browser pages are built in Load because they need
        /// the environment created there. The designer's tab page is removed so that only site tabs
        /// remain.
        /// </summary>
        public ImageWizardForm(List<Site> sites, int selectedIndex, string tempPath)
        {
            InitializeComponent();

            // The registrator's ViewName must match the name assigned on the next line, or the
            // style is not found.
            PaintStyleCollection.DefaultPaintStyles.Add(new ColoredTabHeadersRegistrator());
            tabs.PaintStyleName = "ColoredTabHeaders";

            this.sites = sites;
            this.selectedIndex = selectedIndex;
            this.tempPath = tempPath;

            downloadsLabel.Text = resources.GetString("Downloads");
            okButton.Text = resources.GetString("Insert");
            closeButton.Text = resources.GetString("Close");

            tabs.TabPages.Clear();
        }

        /// <summary>
        /// Sizes the form to four fifths of its screen (1920x1080 gives 1536x864), then adds one
        /// tab per site in list order.
        /// </summary>
        private async void ImageWizardForm_Load(object sender, EventArgs e)
        {
            Screen s = Screen.FromHandle(Handle);
            Size = new Size(s.Bounds.Width * 4 / 5, s.Bounds.Height * 4 / 5);
            CenterToScreen();

            // Every page shares this environment, whose data folder is ImageWizard.TempPath, not
            // the tempPath field, which names the output file.
            var env = await CoreWebView2Environment.CreateAsync(null, ImageWizard.TempPath,
                new CoreWebView2EnvironmentOptions
                {
                    AllowSingleSignOnUsingOSPrimaryAccount = true
                });

            foreach (var site in sites)
            {
                var page = new BrowserPage(site, env)
                {
                    Dock = DockStyle.Fill,
                    ForwardLabel = resources.GetString("Forward"),
                    BackLabel = resources.GetString("Back")
                };
                // Both download events go to this form, which owns the downloads panel.
                page.DownloadStarting += Page_DownloadStarting;
                page.DownloadBytesReceivedChanged += Page_DownloadBytesReceivedChanged;
                // Tag holds the site color that ColoredTabHeadersPainter reads to draw the header
                // strip.
                var tabPage = new XtraTabPage
                {
                    Appearance = 
                    {
                        Header = 
                        {
                            BackColor = Color.DarkGray
                        }
                    },
                    Text = site.Name,
                    Controls = { page },
                    Tag = site.Color,
                    TooltipTitle = site.TabToolTipTitle,
                    Tooltip = site.TabToolTipText
                };
                tabs.TabPages.Add(tabPage);
            }

            // -1 means no preference and keeps the default selection.
            if (selectedIndex > -1)
                tabs.SelectedTabPageIndex = selectedIndex;

            // Shown can fire while the await above is pending and find no pages, so focus is set
            // again once they exist.
            ImageWizardForm_Shown(this, EventArgs.Empty);
        }

        private void ImageWizardForm_Shown(object sender, EventArgs e)
        {
            // The pages may not exist yet while Load is awaiting, so Load calls this again once
            // they are added.
            if (tabs.TabPages.Count == 0) return;
            tabs.TabPages[0].Controls[0].Focus();
        }

        /// <summary>
        /// A download is accepted when either its MIME type or its extension marks a supported
        /// image or a zip. A file served as image/svg+xml but named "logo" is accepted and saved as
        /// .svg. Anything else is cancelled with a notice showing the MIME type and extension.
        /// </summary>
        private void Page_DownloadStarting(object sender, CoreWebView2DownloadStartingEventArgs e)
        {
            var ext = Path.GetExtension(e.ResultFilePath).ToLowerInvariant();
            // A missing MIME type becomes empty, so the regex and comparisons never see null.
            var mime = e.DownloadOperation.MimeType?.Trim().ToLowerInvariant() ?? "";
            if (Regex.IsMatch(mime, @"^(image/(jpeg|png|bmp|gif|tiff|svg\+xml|emf)|application/zip)$") || 
                imageExts.Contains(ext) || 
                ext == ".zip")
            {
                // For svg and zip, the MIME type overrides the extension, because the completion
                // handler detects zips only by the saved file's .zip extension.
                if (mime == "image/svg+xml" && ext != ".svg")
                    ext = ".svg";
                if (mime == "application/zip" && ext != ".zip")
                    ext = ".zip";

                // Handled hides the browser's own download UI; the new path is what the progress
                // handler later matches on.
                e.Handled = true;
                e.ResultFilePath = Path.Combine(ImageWizard.DownloadsPath, Guid.NewGuid().ToString() + ext);

                var wd = new ImageWizardDownload(e.DownloadOperation);
                downloadsPanel.Controls.Add(wd);
                downloadsPanel.Controls.SetChildIndex(wd, 0);
            }
            else
            {
                UiHelpers.ShowInformation(string.Format(resources.GetString("FileTypeNotSupported"), mime, ext), FormLocation.NearCursor, false);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Finds the panel entry by its saved path. A finished zip is extracted beside itself, each
        /// image inside is inserted where the zip entry stood, and then the zip entry is removed.
        /// In every other case the entry is handed the updated operation.
        /// </summary>
        private void Page_DownloadBytesReceivedChanged(object sender, CoreWebView2DownloadOperation e)
        {
            var wd = Downloads.FirstOrDefault(d => d.FileNameEquals(e.ResultFilePath));
            if (wd != null)
            {
                if (e.State == CoreWebView2DownloadState.Completed && Path.GetExtension(e.ResultFilePath).ToLowerInvariant() == ".zip")
                {
                    bool imageAdded = false;
                    try
                    {
                        // Drops the four-character ".zip", so X\abc.zip extracts into X\abc.
                        var unzippedDir = e.ResultFilePath.Substring(0, e.ResultFilePath.Length - 4);
                        Zipper.Unzip(e.ResultFilePath, unzippedDir);

                        // Taken before inserting, so the images fill the zip's slot in order. With
                        // the zip at index 2, the images go to 2, 3, 4 and the zip entry moves
                        // down behind them.
                        var pos = Downloads.IndexOf(wd);
                        foreach (var file in Directory.GetFiles(unzippedDir, "*.*", SearchOption.AllDirectories))
                        {
                            var ext = Path.GetExtension(file).ToLowerInvariant();
                            if (imageExts.Contains(ext))
                            {
                                var wdnew = new ImageWizardDownload(file);
                                wdnew.UpdateImage();
                                downloadsPanel.Controls.Add(wdnew);
                                downloadsPanel.Controls.SetChildIndex(wdnew, pos);
                                pos++;
                                imageAdded = true;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Images added before a failure stay in the panel.
                        UiHelpers.ShowError(resources.GetString("ZipInvalid"), FormLocation.NearCursor);
                        UiHelpers.LogError(ex);
                    }
                    // This is also reached after a failure that added nothing, so the user then
                    // sees both the error and this warning.
                    if (!imageAdded)
                        UiHelpers.ShowWarning(resources.GetString("ZipNoImages"), FormLocation.NearCursor);

                    // The zip entry is removed after every completed zip, whether or not
                    // extraction succeeded.
                    downloadsPanel.Controls.Remove(wd);
                }
                else
                    wd.DownloadOperation = e;
            }
        }

        /// <summary>
        /// Insert sets OK before closing, so only the Close button, Escape and the title bar reach
        /// the check. Answering No keeps the form open when any download has completed.
        /// </summary>
        private void ImageWizardForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
                return;

            if (Downloads.Any(d => d.State == CoreWebView2DownloadState.Completed))
            {
                if (UiHelpers.AskQuestion(
                    resources.GetString("DiscardDownloads"),
                    MessageBoxButtons.YesNo,
                    MessageBoxDefaultButton.Button2,
                    FormLocation.NearCursor,
                    MessageBoxIcon.Question) == DialogResult.No)
                    e.Cancel = true;
            }
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            //When Insert is clicked in the middle of downloads
            //Give a chance to cancel or wait for them to finish
            if (Downloads.Any(d => d.Checked && d.State == CoreWebView2DownloadState.InProgress))
            {
                // Yes means wait: the form stays open and the downloads keep running. No goes on
                // with the insert as things stand.
                if (UiHelpers.AskQuestion(
                    resources.GetString("WaitForDownloadsInProgress"),
                    MessageBoxButtons.YesNo,
                    MessageBoxDefaultButton.Button1,
                    FormLocation.NearCursor,
                    MessageBoxIcon.Question) == DialogResult.Yes)
                    return;
            }

            // Set before Close so that FormClosing skips the discard question.
            DialogResult = DialogResult.OK;

            //Export the checked downloads' file paths
            if (Downloads.Count(d => d.Checked) > 0)
            {
                // Reversing the panel order writes the oldest direct download first. When nothing
                // is checked, no file is written at all.
                File.WriteAllLines(tempPath, Downloads.Reverse<ImageWizardDownload>().Where(d => d.Checked).Select(d => d.FilePath));
            }
            
            Close();
        }

        /// <summary>
        /// A null page is ignored; otherwise the selected page is reloaded if needed and its URL is
        /// stored under ImageWizardLastUrl.
        /// </summary>
        private void Tabs_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            if (e.Page == null) return;
            // First() relies on every tab holding a BrowserPage, which holds for the tabs built in
            // Load.
            var page = e.Page.Controls.OfType<BrowserPage>().First();
            page.ReloadIfRequired();
            Settings.Write("ImageWizardLastUrl", page.Url);
        }
    }

    /// <summary>
    /// Supplies the ColoredTabHeaders style that the form selects: the skinned view with the
    /// painter below.
    /// </summary>
    public class ColoredTabHeadersRegistrator : SkinViewInfoRegistrator
    {
        public override string ViewName => "ColoredTabHeaders";

        public override BaseTabPainter CreatePainter(IXtraTab tabControl)
        {
            return new ColoredTabHeadersPainter(tabControl);
        }
    }
    public class ColoredTabHeadersPainter : SkinTabPainter
    {
        public ColoredTabHeadersPainter(IXtraTab tabControl) : base(tabControl) { }

        /// <summary>
        /// Draws the normal skinned headers first. Then, across all header rows, it paints a bar
        /// along the top of each tab whose Tag is a Color, inset 1 pixel left, top and right, with
        /// a height of UiHelpers.Zoom(4, form handle).
        /// </summary>
        protected override void DrawHeader(TabDrawArgs e)
        {
            base.DrawHeader(e);

            var formHandle = ((XtraTabControl)TabControl).FindForm().Handle;
            foreach (DevExpress.XtraTab.ViewInfo.BaseTabRowViewInfo headerInfo in e.ViewInfo.HeaderInfo.Rows)
            {
                for (int i = 0; i < headerInfo.Pages.Count; i++)
                {
                    var pageInfo = headerInfo.Pages[i];
                    Color color;
                    var tag = ((XtraTabPage)pageInfo.Page).Tag;
                    if (tag is Color)
                    {
                        color = (Color)tag;
                        var bounds = pageInfo.Bounds;
                        using (var b = new SolidBrush(color))
                            e.Graphics.FillRectangle(b, new Rectangle(bounds.Left + 1, bounds.Top + 1, bounds.Width - 2, UiHelpers.Zoom(4, formHandle)));
                    }
                }
            }
        }
    }

    /// <summary>
    /// One site tab. Url, name, auth and color come from either constructor, while the label and
    /// tooltip texts are filled only from XML, in the current culture.
    /// </summary>
    public class Site
    {
        public string Url { get; private set; }
        public string Name { get; private set; }
        public string Auth { get; private set; }
        public Color Color { get; private set; }

        public string Label { get; internal set; }
        public string ToolTipTitle { get; internal set; }
        public string ToolTipText { get; internal set; }

        public string TabToolTipTitle { get; internal set; }
        public string TabToolTipText { get; internal set; }

        public bool AddQueryParameter { get; internal set; }

        /// <summary>
        /// Leaves Label and all tooltip properties null.
        /// </summary>
        public Site(string url, string name, string auth, Color color, bool addQueryParameter = false)
        {
            Url = url;
            AddQueryParameter = addQueryParameter;
            Name = name;
            Auth = auth;
            Color = color;
        }
        /// <summary>
        /// Reads attributes by name, and addQueryParameter is parsed with false passed as the
        /// default. An empty or missing color gives Transparent, while a nonempty value that is not
        /// HTML color syntax makes ColorTranslator.FromHtml throw.
        /// </summary>
        public Site(XmlElement xSite)
        {
            Url = xSite.GetAttribute("url");
            AddQueryParameter = FileHelpers.ParseBool(xSite.GetAttribute("addQueryParameter"), false);
            Name = xSite.GetAttribute("name");
            Auth = xSite.GetAttribute("auth");
            var c = xSite.GetAttribute("color");
            Color = !string.IsNullOrWhiteSpace(c) ? ColorTranslator.FromHtml(c) : Color.Transparent;

            Label = XmlHelpers.GetAttributeInCurrentCulture(xSite, "label");
            ToolTipTitle = XmlHelpers.GetAttributeInCurrentCulture(xSite, "toolTipTitle");
            ToolTipText = XmlHelpers.GetAttributeInCurrentCulture(xSite, "toolTipText");
            TabToolTipTitle = XmlHelpers.GetAttributeInCurrentCulture(xSite, "tabToolTipTitle");
            TabToolTipText = XmlHelpers.GetAttributeInCurrentCulture(xSite, "tabToolTipText");
        }
    }
}
