using DevExpress.XtraEditors;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Resources;
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace telteZo.Forms
{
    public class Splash : XtraForm
    {
        #region Variables
        /// <summary>
        /// File name appended to Paths.Customization to find the optional image shown in the
        /// branding panel.
        /// </summary>
        const string BRANDING_PNG = "Branding.png";

        /// <summary>
        /// Static, so one instance is shared by every Splash; it supplies each localized text set
        /// in the constructor and in UpdateLicenseInfo.
        /// </summary>
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Forms.Splash));

        private System.ComponentModel.IContainer components;
        private LabelControl Copyright;
        /// <summary>
        /// Enabled only in splash mode; its 2000 ms interval sets how long the splash stays open.
        /// </summary>
        private System.Windows.Forms.Timer CloseTimer;
        private LabelControl LicenseInfoHeading;
        private LabelControl LicenseInfo;
        private PictureBox BrandingPicture;
        private FlowLayoutPanel BrandingPanel;
        private Label SeparatorLine;
        private FlowLayoutPanel CloseButtonPanel;
        private SimpleButton CloseButton;
        private SimpleButton SystemInfoButton;
        private FlowLayoutPanel SystemInfoButtonPanel;
        /// <summary>
        /// Marquee bar, hidden by default and shown only while the about-mode worker thread runs.
        /// </summary>
        private MarqueeProgressBarControl Progress;
        #endregion

        #region Constructor
        public Splash(bool timer)
        {
            // Must come first, because every following line touches controls it creates.
            InitializeComponent();
            // The timer flag picks the mode: true is the startup splash, centered on screen, on
            // top, closing itself after the timer interval (2000 ms); false is the about box,
            // centered on its owner, with System Info and Close buttons.
            StartPosition = timer ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;
            TopMost = timer;
            SystemInfoButtonPanel.Visible = !timer;
            CloseButtonPanel.Visible = !timer;
            CloseTimer.Enabled = timer;
            if (!timer)
            {
                // Refreshes info and license data off the UI thread so the dialog opens at once;
                // the label is filled from cached values first and rewritten when this finishes.
                new Thread(() =>
                {
                    // Each ShowProgress call blocks the worker until the UI thread has applied it,
                    // since Control.Invoke is synchronous.
                    ShowProgress(true);
                    InfoManager.CheckForInfo(true);
                    UpdateLicenseInfo();
                    ShowProgress(false);
                })
                {
                    // A background thread lets the host process exit even if the check is still
                    // running.
                    IsBackground = true
                }.Start();
            }

            // Set texts
            Copyright.Text = string.Format(resources.GetString("Copyright_Version"), LicenseManager.ProductVersion) + "\n" +
                             string.Format(resources.GetString("Copyright_Copyright"), "2008-" + DateTime.Now.ToString("yyyy", CultureInfo.InvariantCulture)) + "\n" +
                             "Northwind Presentation Tools\n" +
                             resources.GetString("Copyright_AllRightsReserved");
            LicenseInfoHeading.Text = resources.GetString("LicenseInfoHeading_Text");
            UpdateLicenseInfo();
            SystemInfoButton.Text = resources.GetString("SystemInfoButton_Text");
            // Fits the button to its localized caption plus 10 pixels; its panel flows right to
            // left, so the button stays at the panel's right edge.
            SystemInfoButton.Width = SystemInfoButton.CalcBestSize().Width + 10;
            CloseButton.Text = resources.GetString("CloseButton_Text");
            try
            {
                // Plain concatenation with no separator added, so Paths.Customization must already
                // end with one for the path to be valid.
                string path = Paths.Customization + BRANDING_PNG;

                if (File.Exists(path) == true)
                {
                    using (Bitmap image = new Bitmap(path))
                    {
                        // The copy is taken so the file handle is released when the loaded bitmap
                        // is disposed; the picture keeps only the copy.
                        BrandingPicture.Image = new Bitmap(image);

                        // The panel takes exactly the image's size, so a branding image taller
                        // than the 70-pixel design height is not clipped and a smaller one leaves
                        // no empty area.
                        BrandingPanel.Height = BrandingPicture.Image.Height;
                        // Moves the left edge so the right edge stays fixed. Example: Left 215,
                        // Width 150 and a 100 px image give Left 265, Width 100.
                        BrandingPanel.Left = BrandingPanel.Left + BrandingPanel.Width - BrandingPicture.Image.Width;
                        BrandingPanel.Width = BrandingPicture.Image.Width;
                    }
                }
                else
                {
                    BrandingPanel.Visible = false;
                }
            }
            catch
            {
                // Any failure reading the image just hides the branding area, so a bad file never
                // stops the dialog from opening.
                BrandingPanel.Visible = false;
            }

            if (!timer)
            {
                SuspendLayout();
                // In about mode the close button is fitted to its localized caption; suspending
                // layout applies the resize in one layout pass.
                CloseButton.Size = CloseButton.CalcBestSize();
                ResumeLayout();
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Called from the worker thread, so it marshals itself onto the UI thread before touching
        /// the control.
        /// </summary>
        private void ShowProgress(bool visible)
        {
            if (Progress.InvokeRequired)
            {
                // Re-enters this method on the UI thread with the same argument and returns, so
                // the assignment below runs in that second call.
                Progress.Invoke(new Action<bool>(ShowProgress), new object[] { visible });
                return;
            }

            Progress.Visible = visible;
        }
        /// <summary>
        /// Runs on the UI thread whatever thread calls it.
        /// </summary>
        private void UpdateLicenseInfo()
        {
            this.InvokeIfRequired((MethodInvoker)delegate
            {
                // The ObjectDisposedException catch lets a call that arrives after the form has
                // been disposed end quietly.
                try
                {
                    // The text is rebuilt from scratch on each call, so a second call does not
                    // duplicate lines; the trailing newline puts the status line appended below on
                    // its own line.
                    LicenseInfo.Text = LicenseManager.LicenseUser + "\n" + LicenseManager.LicenseOrg + "\n" + LicenseManager.LicenseEmail + "\n";
                    // A MinValue expiry date is read as a license that is not activated.
                    if (LicenseManager.ExpirationDate.Equals(DateTime.MinValue))
                    {
                        LicenseInfo.Text += resources.GetString("LicenseInfo_LicenseNotActivated");
                    }
                    else if (!Settings.Read("noExpirationDateInSplash", false))
                    {
                        // When the noExpirationDateInSplash setting is true, an activated license
                        // shows only the three contact lines.
                        LicenseInfo.Text += string.Format(resources.GetString("LicenseInfo_LicenseValidUntil"), LicenseManager.ExpirationDate.ToShortDateString());
                    }
                }
                catch (ObjectDisposedException) { }
            });
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Fires only when the constructor enabled the timer, which happens in splash mode only.
        /// </summary>
        private void CloseTimer_Tick(object sender, EventArgs e)
        {
            Close();
        }
        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Lets the splash, whose buttons are hidden, be dismissed by keyboard; in about mode
        /// CancelButton and AcceptButton both point at CloseButton as well.
        /// </summary>
        private void Splash_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape || e.KeyCode == Keys.Return)
            {
                Close();
            }
        }
        /// <summary>
        /// The message holds the Office version, a blank line, the Windows version, a blank line,
        /// then the domain and user names on consecutive lines.
        /// </summary>
        private void SystemInfoButton_Click(object sender, EventArgs e)
        {
            // Domain and user names are shown hashed when the matching setting is on.
            UiHelpers.ShowInformation(string.Format("{0}\n\n{1}\n\n{2}\n{3}",
                                                    LicenseManager.OfficeVersion,
                                                    LicenseManager.WindowsVersion,
                                                    Settings.Read("hashDomainName", false) ? LicenseManager.HashedDomainName : LicenseManager.DomainName,
                                                    Settings.Read("hashUserName", false) ? LicenseManager.HashedUserName : LicenseManager.UserName),
                                                    FormLocation.NearCursor, true);
        }
        #endregion

        #region Designer
        /// <summary>
        /// Disposing the container also disposes CloseTimer, which was created inside it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Manual StartPosition set here is replaced in the constructor, and CloseButton
        /// returns DialogResult.Cancel while serving as both AcceptButton and CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Copyright = new DevExpress.XtraEditors.LabelControl();
            this.CloseTimer = new System.Windows.Forms.Timer(this.components);
            this.LicenseInfoHeading = new DevExpress.XtraEditors.LabelControl();
            this.LicenseInfo = new DevExpress.XtraEditors.LabelControl();
            this.BrandingPicture = new System.Windows.Forms.PictureBox();
            this.BrandingPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.SeparatorLine = new System.Windows.Forms.Label();
            this.CloseButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
            this.SystemInfoButton = new DevExpress.XtraEditors.SimpleButton();
            this.SystemInfoButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.Progress = new DevExpress.XtraEditors.MarqueeProgressBarControl();
            ((System.ComponentModel.ISupportInitialize)(this.BrandingPicture)).BeginInit();
            this.BrandingPanel.SuspendLayout();
            this.CloseButtonPanel.SuspendLayout();
            this.SystemInfoButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Progress.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // Copyright
            // 
            this.Copyright.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.Copyright.Appearance.Options.UseBackColor = true;
            this.Copyright.Appearance.Options.UseTextOptions = true;
            this.Copyright.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.Copyright.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Bottom;
            this.Copyright.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.Copyright.Location = new System.Drawing.Point(12, 105);
            this.Copyright.Margin = new System.Windows.Forms.Padding(0);
            this.Copyright.Name = "Copyright";
            this.Copyright.Size = new System.Drawing.Size(155, 118);
            this.Copyright.TabIndex = 8;
            this.Copyright.Text = "Copyright";
            // 
            // CloseTimer
            // 
            this.CloseTimer.Interval = 2000;
            this.CloseTimer.Tick += new System.EventHandler(this.CloseTimer_Tick);
            // 
            // LicenseInfoHeading
            // 
            this.LicenseInfoHeading.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.LicenseInfoHeading.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.LicenseInfoHeading.Appearance.Options.UseBackColor = true;
            this.LicenseInfoHeading.Appearance.Options.UseFont = true;
            this.LicenseInfoHeading.Appearance.Options.UseTextOptions = true;
            this.LicenseInfoHeading.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.LicenseInfoHeading.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.LicenseInfoHeading.Location = new System.Drawing.Point(175, 105);
            this.LicenseInfoHeading.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.LicenseInfoHeading.Name = "LicenseInfoHeading";
            this.LicenseInfoHeading.Size = new System.Drawing.Size(190, 13);
            this.LicenseInfoHeading.TabIndex = 10;
            this.LicenseInfoHeading.Text = "License Info Heading";
            // 
            // LicenseInfo
            // 
            this.LicenseInfo.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.LicenseInfo.Appearance.Options.UseBackColor = true;
            this.LicenseInfo.Appearance.Options.UseTextOptions = true;
            this.LicenseInfo.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.LicenseInfo.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.LicenseInfo.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.LicenseInfo.Location = new System.Drawing.Point(175, 120);
            this.LicenseInfo.Margin = new System.Windows.Forms.Padding(0);
            this.LicenseInfo.Name = "LicenseInfo";
            this.LicenseInfo.Size = new System.Drawing.Size(190, 101);
            this.LicenseInfo.TabIndex = 11;
            this.LicenseInfo.Text = "License Info";
            // 
            // BrandingPicture
            // 
            this.BrandingPicture.BackColor = System.Drawing.Color.Transparent;
            this.BrandingPicture.Location = new System.Drawing.Point(134, 0);
            this.BrandingPicture.Margin = new System.Windows.Forms.Padding(0);
            this.BrandingPicture.Name = "BrandingPicture";
            this.BrandingPicture.Size = new System.Drawing.Size(16, 16);
            this.BrandingPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.BrandingPicture.TabIndex = 13;
            this.BrandingPicture.TabStop = false;
            // 
            // BrandingPanel
            // 
            this.BrandingPanel.BackColor = System.Drawing.Color.Transparent;
            this.BrandingPanel.Controls.Add(this.BrandingPicture);
            this.BrandingPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.BrandingPanel.Location = new System.Drawing.Point(215, 20);
            this.BrandingPanel.Name = "BrandingPanel";
            this.BrandingPanel.Size = new System.Drawing.Size(150, 70);
            this.BrandingPanel.TabIndex = 15;
            // 
            // SeparatorLine
            // 
            this.SeparatorLine.BackColor = System.Drawing.Color.FromArgb(161, 161, 161);
            this.SeparatorLine.Location = new System.Drawing.Point(170, 105);
            this.SeparatorLine.Name = "SeparatorLine";
            this.SeparatorLine.Size = new System.Drawing.Size(1, 141);
            this.SeparatorLine.TabIndex = 16;
            // 
            // CloseButtonPanel
            // 
            this.CloseButtonPanel.BackColor = System.Drawing.Color.Transparent;
            this.CloseButtonPanel.Controls.Add(this.CloseButton);
            this.CloseButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.CloseButtonPanel.Location = new System.Drawing.Point(175, 224);
            this.CloseButtonPanel.Name = "CloseButtonPanel";
            this.CloseButtonPanel.Size = new System.Drawing.Size(190, 23);
            this.CloseButtonPanel.TabIndex = 17;
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(128, 0);
            this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(62, 23);
            this.CloseButton.TabIndex = 10;
            this.CloseButton.Text = "Close ";
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // SystemInfoButton
            // 
            this.SystemInfoButton.Location = new System.Drawing.Point(34, 0);
            this.SystemInfoButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.SystemInfoButton.Name = "SystemInfoButton";
            this.SystemInfoButton.Size = new System.Drawing.Size(121, 20);
            this.SystemInfoButton.TabIndex = 18;
            this.SystemInfoButton.Text = "System Info";
            this.SystemInfoButton.Click += new System.EventHandler(this.SystemInfoButton_Click);
            // 
            // SystemInfoButtonPanel
            // 
            this.SystemInfoButtonPanel.BackColor = System.Drawing.Color.Transparent;
            this.SystemInfoButtonPanel.Controls.Add(this.SystemInfoButton);
            this.SystemInfoButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.SystemInfoButtonPanel.Location = new System.Drawing.Point(12, 227);
            this.SystemInfoButtonPanel.Name = "SystemInfoButtonPanel";
            this.SystemInfoButtonPanel.Size = new System.Drawing.Size(155, 20);
            this.SystemInfoButtonPanel.TabIndex = 19;
            // 
            // Progress
            // 
            this.Progress.EditValue = 0;
            this.Progress.Location = new System.Drawing.Point(176, 208);
            this.Progress.Name = "Progress";
            this.Progress.Properties.Appearance.ForeColor = System.Drawing.Color.FromArgb(192, 42, 38);
            this.Progress.Size = new System.Drawing.Size(189, 6);
            this.Progress.TabIndex = 20;
            this.Progress.Visible = false;
            // 
            // Splash
            // 
            this.AcceptButton = this.CloseButton;
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackgroundImageLayoutStore = System.Windows.Forms.ImageLayout.Stretch;
            this.BackgroundImageStore = telteZo.Resources.Forms.Splash.Background_LargeLogo;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(424, 259);
            this.ControlBox = false;
            this.Controls.Add(this.Progress);
            this.Controls.Add(this.SystemInfoButtonPanel);
            this.Controls.Add(this.SeparatorLine);
            this.Controls.Add(this.LicenseInfo);
            this.Controls.Add(this.LicenseInfoHeading);
            this.Controls.Add(this.Copyright);
            this.Controls.Add(this.BrandingPanel);
            this.Controls.Add(this.CloseButtonPanel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = global::telteZo.Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Splash";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Splash_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.BrandingPicture)).EndInit();
            this.BrandingPanel.ResumeLayout(false);
            this.BrandingPanel.PerformLayout();
            this.CloseButtonPanel.ResumeLayout(false);
            this.SystemInfoButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Progress.Properties)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
