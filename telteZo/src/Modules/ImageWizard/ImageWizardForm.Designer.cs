namespace telteZo.Modules.ImageWizard
{
    partial class ImageWizardForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageWizardForm));
            this.mainPanel = new System.Windows.Forms.Panel();
            this.downloadsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.okButton = new DevExpress.XtraEditors.SimpleButton();
            this.closeButton = new DevExpress.XtraEditors.SimpleButton();
            this.downloadsLabel = new System.Windows.Forms.Label();
            this.tabs = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.downloadsBorderPanel = new System.Windows.Forms.Panel();
            this.mainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabs)).BeginInit();
            this.tabs.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.downloadsPanel);
            this.mainPanel.Controls.Add(this.okButton);
            this.mainPanel.Controls.Add(this.closeButton);
            this.mainPanel.Controls.Add(this.downloadsLabel);
            this.mainPanel.Controls.Add(this.tabs);
            this.mainPanel.Controls.Add(this.downloadsBorderPanel);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new System.Drawing.Point(0, 0);
            this.mainPanel.Margin = new System.Windows.Forms.Padding(0);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Padding = new System.Windows.Forms.Padding(4);
            this.mainPanel.Size = new System.Drawing.Size(1184, 712);
            this.mainPanel.TabIndex = 0;
            // 
            // downloadsPanel
            // 
            this.downloadsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.downloadsPanel.AutoScroll = true;
            this.downloadsPanel.BackColor = System.Drawing.Color.DarkGray;
            this.downloadsPanel.Location = new System.Drawing.Point(1021, 32);
            this.downloadsPanel.Name = "downloadsPanel";
            this.downloadsPanel.Size = new System.Drawing.Size(154, 640);
            this.downloadsPanel.TabIndex = 19;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(1020, 681);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(89, 23);
            this.okButton.TabIndex = 16;
            this.okButton.Text = "&Insert";
            this.okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point(1117, 681);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(59, 23);
            this.closeButton.TabIndex = 15;
            this.closeButton.Text = "&Close";
            this.closeButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // downloadsLabel
            // 
            this.downloadsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.downloadsLabel.AutoSize = true;
            this.downloadsLabel.BackColor = System.Drawing.Color.Transparent;
            this.downloadsLabel.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.downloadsLabel.ForeColor = System.Drawing.Color.Gainsboro;
            this.downloadsLabel.Location = new System.Drawing.Point(1022, 5);
            this.downloadsLabel.Margin = new System.Windows.Forms.Padding(3);
            this.downloadsLabel.Name = "downloadsLabel";
            this.downloadsLabel.Size = new System.Drawing.Size(88, 21);
            this.downloadsLabel.TabIndex = 13;
            this.downloadsLabel.Text = "Downloads";
            // 
            // tabs
            // 
            this.tabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabs.Appearance.BackColor = System.Drawing.Color.DimGray;
            this.tabs.Appearance.Options.UseBackColor = true;
            this.tabs.HeaderAutoFill = DevExpress.Utils.DefaultBoolean.False;
            this.tabs.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
            this.tabs.Location = new System.Drawing.Point(8, 8);
            this.tabs.MultiLine = DevExpress.Utils.DefaultBoolean.True;
            this.tabs.Name = "tabs";
            this.tabs.SelectedTabPage = this.xtraTabPage1;
            this.tabs.ShowTabHeader = DevExpress.Utils.DefaultBoolean.True;
            this.tabs.Size = new System.Drawing.Size(1004, 696);
            this.tabs.TabIndex = 21;
            this.tabs.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage1});
            this.tabs.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.Tabs_SelectedPageChanged);
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.Appearance.Header.BackColor = System.Drawing.Color.DarkGray;
            this.xtraTabPage1.Appearance.Header.Options.UseBackColor = true;
            this.xtraTabPage1.Appearance.PageClient.BackColor = System.Drawing.Color.DimGray;
            this.xtraTabPage1.Appearance.PageClient.Options.UseBackColor = true;
            this.xtraTabPage1.Name = "xtraTabPage1";
            this.xtraTabPage1.Size = new System.Drawing.Size(998, 668);
            this.xtraTabPage1.Text = "xtraTabPage1";
            // 
            // downloadsBorderPanel
            // 
            this.downloadsBorderPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.downloadsBorderPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(113)))), ((int)(((byte)(113)))), ((int)(((byte)(113)))));
            this.downloadsBorderPanel.Location = new System.Drawing.Point(1020, 31);
            this.downloadsBorderPanel.Name = "downloadsBorderPanel";
            this.downloadsBorderPanel.Size = new System.Drawing.Size(156, 642);
            this.downloadsBorderPanel.TabIndex = 22;
            // 
            // ImageWizardForm
            // 
            this.AcceptButton = this.okButton;
            this.Appearance.BackColor = System.Drawing.Color.DimGray;
            this.Appearance.Options.UseBackColor = true;
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(1184, 712);
            this.Controls.Add(this.mainPanel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(1092, 614);
            this.Name = "ImageWizardForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Northwind Image Wizard";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ImageWizardForm_FormClosing);
            this.Load += new System.EventHandler(this.ImageWizardForm_Load);
            this.Shown += new System.EventHandler(this.ImageWizardForm_Shown);
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabs)).EndInit();
            this.tabs.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.Label downloadsLabel;
        private DevExpress.XtraEditors.SimpleButton okButton;
        private DevExpress.XtraEditors.SimpleButton closeButton;
        private System.Windows.Forms.FlowLayoutPanel downloadsPanel;
        private DevExpress.XtraTab.XtraTabControl tabs;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private System.Windows.Forms.Panel downloadsBorderPanel;
    }
}
