namespace telteZo.Forms
{
    partial class DragAttachments
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DragAttachments));
            this.Heading = new DevExpress.XtraEditors.LabelControl();
            this.Tips = new DevExpress.XtraEditors.LabelControl();
            this.Attachments = new DevExpress.XtraEditors.LabelControl();
            this.DoneButton = new DevExpress.XtraEditors.SimpleButton();
            this.ToolTipController = new DevExpress.Utils.ToolTipController();
            this.Tip1 = new DevExpress.XtraEditors.LabelControl();
            this.Tip2 = new DevExpress.XtraEditors.LabelControl();
            this.DragImage = new System.Windows.Forms.PictureBox();
            this.Logo = new System.Windows.Forms.PictureBox();
            this.DragInfoImage = new System.Windows.Forms.PictureBox();
            this.DraftLabel = new DevExpress.XtraEditors.LabelControl();
            this.AnimationTimer = new System.Windows.Forms.Timer();
            this.DropOverlay = new telteZo.Forms.TransparentPanel();
            ((System.ComponentModel.ISupportInitialize)(this.DragImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DragInfoImage)).BeginInit();
            this.SuspendLayout();
            // 
            // Heading
            // 
            this.Heading.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.Heading.Appearance.Options.UseFont = true;
            this.Heading.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.Heading.Location = new System.Drawing.Point(52, 10);
            this.Heading.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.Heading.Name = "Heading";
            this.Heading.Size = new System.Drawing.Size(433, 32);
            this.Heading.TabIndex = 0;
            this.Heading.Text = "We just created a new e-mail for you.\r\nPlease drag the following file(s) to your e-mail draft:";
            // 
            // Tips
            // 
            this.Tips.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Tips.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.Tips.Appearance.Options.UseFont = true;
            this.Tips.Location = new System.Drawing.Point(52, 220);
            this.Tips.Name = "Tips";
            this.Tips.Size = new System.Drawing.Size(59, 13);
            this.Tips.TabIndex = 13;
            this.Tips.Text = "Need help?";
            // 
            // Attachments
            // 
            this.Attachments.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Attachments.Appearance.Options.UseTextOptions = true;
            this.Attachments.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.Attachments.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.Attachments.Location = new System.Drawing.Point(12, 148);
            this.Attachments.Name = "Attachments";
            this.Attachments.Size = new System.Drawing.Size(473, 32);
            this.Attachments.TabIndex = 17;
            this.Attachments.Text = "File.pptx\r\nFile.pdf";
            // 
            // DoneButton
            // 
            this.DoneButton.AllowFocus = false;
            this.DoneButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.DoneButton.Location = new System.Drawing.Point(198, 189);
            this.DoneButton.Name = "DoneButton";
            this.DoneButton.Size = new System.Drawing.Size(101, 23);
            this.DoneButton.TabIndex = 18;
            this.DoneButton.Text = "Done";
            this.DoneButton.Click += new System.EventHandler(this.DoneButton_Click);
            // 
            // ToolTipController
            // 
            this.ToolTipController.AllowHtmlText = true;
            this.ToolTipController.AutoPopDelay = int.MaxValue;
            this.ToolTipController.InitialDelay = int.MaxValue;
            this.ToolTipController.KeepWhileHovered = true;
            this.ToolTipController.ReshowDelay = int.MaxValue;
            this.ToolTipController.ToolTipLocation = DevExpress.Utils.ToolTipLocation.BottomLeft;
            this.ToolTipController.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
            // 
            // Tip1
            // 
            this.Tip1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Tip1.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline);
            this.Tip1.Appearance.ForeColor = System.Drawing.Color.FromArgb(192, 42, 38);
            this.Tip1.Appearance.Options.UseFont = true;
            this.Tip1.Appearance.Options.UseForeColor = true;
            this.Tip1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Tip1.Location = new System.Drawing.Point(52, 239);
            this.Tip1.Name = "Tip1";
            this.Tip1.Size = new System.Drawing.Size(319, 13);
            this.Tip1.TabIndex = 19;
            this.Tip1.Text = "There was no e-mail created or the wrong e-mail client popped up?";
            this.Tip1.ToolTip = resources.GetString("Tip1.ToolTip");
            this.Tip1.ToolTipController = this.ToolTipController;
            this.Tip1.Click += new System.EventHandler(this.Tip1_Click);
            // 
            // Tip2
            // 
            this.Tip2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Tip2.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline);
            this.Tip2.Appearance.ForeColor = System.Drawing.Color.FromArgb(192, 42, 38);
            this.Tip2.Appearance.Options.UseFont = true;
            this.Tip2.Appearance.Options.UseForeColor = true;
            this.Tip2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Tip2.Location = new System.Drawing.Point(52, 258);
            this.Tip2.Name = "Tip2";
            this.Tip2.Size = new System.Drawing.Size(269, 13);
            this.Tip2.TabIndex = 20;
            this.Tip2.Text = "Why can't you just attach my files to the e-mail directly?";
            this.Tip2.ToolTip = resources.GetString("Tip2.ToolTip");
            this.Tip2.ToolTipController = this.ToolTipController;
            this.Tip2.Click += new System.EventHandler(this.Tip2_Click);
            // 
            // DragImage
            // 
            this.DragImage.Cursor = System.Windows.Forms.Cursors.Hand;
            this.DragImage.Location = new System.Drawing.Point(52, 52);
            this.DragImage.Name = "DragImage";
            this.DragImage.Size = new System.Drawing.Size(64, 84);
            this.DragImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.DragImage.TabIndex = 16;
            this.DragImage.TabStop = false;
            this.DragImage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DragImage_MouseDown);
            this.DragImage.MouseEnter += new System.EventHandler(this.DragImage_MouseEnter);
            this.DragImage.MouseLeave += new System.EventHandler(this.DragImage_MouseLeave);
            // 
            // Logo
            // 
            this.Logo.Image = global::telteZo.Properties.Resources.Logo32;
            this.Logo.Location = new System.Drawing.Point(10, 10);
            this.Logo.Margin = new System.Windows.Forms.Padding(0);
            this.Logo.Name = "Logo";
            this.Logo.Size = new System.Drawing.Size(32, 32);
            this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Logo.TabIndex = 12;
            this.Logo.TabStop = false;
            // 
            // DragInfoImage
            // 
            this.DragInfoImage.Image = global::telteZo.Resources.Forms.DragAttachments.DragAttachmentsInfo_Image;
            this.DragInfoImage.Location = new System.Drawing.Point(116, 45);
            this.DragInfoImage.Name = "DragInfoImage";
            this.DragInfoImage.Size = new System.Drawing.Size(369, 104);
            this.DragInfoImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.DragInfoImage.TabIndex = 21;
            this.DragInfoImage.TabStop = false;
            // 
            // DraftLabel
            // 
            this.DraftLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.DraftLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DraftLabel.Appearance.ForeColor = System.Drawing.Color.FromArgb(133, 133, 133);
            this.DraftLabel.Appearance.Options.UseFont = true;
            this.DraftLabel.Appearance.Options.UseForeColor = true;
            this.DraftLabel.Appearance.Options.UseTextOptions = true;
            this.DraftLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.DraftLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.DraftLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.DraftLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.DraftLabel.Location = new System.Drawing.Point(373, 58);
            this.DraftLabel.Name = "DraftLabel";
            this.DraftLabel.Size = new System.Drawing.Size(100, 73);
            this.DraftLabel.TabIndex = 17;
            this.DraftLabel.Text = "Your e-mail draft";
            // 
            // AnimationTimer
            // 
            this.AnimationTimer.Enabled = true;
            this.AnimationTimer.Interval = 40;
            this.AnimationTimer.Tick += new System.EventHandler(this.AnimationTimer_Tick);
            // 
            // DropOverlay
            // 
            this.DropOverlay.AllowDrop = true;
            this.DropOverlay.BackColor = System.Drawing.Color.Transparent;
            this.DropOverlay.Location = new System.Drawing.Point(0, 272);
            this.DropOverlay.Name = "DropOverlay";
            this.DropOverlay.Size = new System.Drawing.Size(15, 15);
            this.DropOverlay.TabIndex = 13;
            this.DropOverlay.DragDrop += new System.Windows.Forms.DragEventHandler(this.DropOverlay_DragDrop);
            this.DropOverlay.DragEnter += new System.Windows.Forms.DragEventHandler(this.DropOverlay_DragEnter);
            this.DropOverlay.DragOver += new System.Windows.Forms.DragEventHandler(this.DropOverlay_DragOver);
            this.DropOverlay.DragLeave += new System.EventHandler(this.DropOverlay_DragLeave);
            // 
            // DragAttachments
            // 
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(497, 287);
            this.Controls.Add(this.DraftLabel);
            this.Controls.Add(this.DragInfoImage);
            this.Controls.Add(this.Tip2);
            this.Controls.Add(this.Tip1);
            this.Controls.Add(this.DoneButton);
            this.Controls.Add(this.Attachments);
            this.Controls.Add(this.DragImage);
            this.Controls.Add(this.Tips);
            this.Controls.Add(this.Logo);
            this.Controls.Add(this.Heading);
            this.Controls.Add(this.DropOverlay);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = global::telteZo.Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DragAttachments";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Attachments";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DragAttachments_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DragAttachments_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.DragImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DragInfoImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraEditors.LabelControl Heading;
        private System.Windows.Forms.PictureBox Logo;
        private DevExpress.XtraEditors.LabelControl Tips;
        private System.Windows.Forms.PictureBox DragImage;
        private DevExpress.XtraEditors.LabelControl Attachments;
        private DevExpress.XtraEditors.SimpleButton DoneButton;
        private DevExpress.Utils.ToolTipController ToolTipController;
        private DevExpress.XtraEditors.LabelControl Tip1;
        private DevExpress.XtraEditors.LabelControl Tip2;
        private System.Windows.Forms.PictureBox DragInfoImage;
        private DevExpress.XtraEditors.LabelControl DraftLabel;
        private TransparentPanel DropOverlay;
        private System.Windows.Forms.Timer AnimationTimer;
    }
}
