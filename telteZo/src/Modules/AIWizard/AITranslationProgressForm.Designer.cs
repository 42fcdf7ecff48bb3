namespace telteZo.Modules.AIWizard
{
    partial class AITranslationProgressForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (translationTargetPresentation != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(translationTargetPresentation); }
            if (translationSourcePresentation != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(translationSourcePresentation); }
            aiWizardFindings?.Dispose();
            aiWizardFindings = null;
            textFindings?.ForEach(f => f.Dispose());
            textFindings = null;
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.DisclaimerLabel = new DevExpress.XtraEditors.LabelControl();
            this.TranslationButton = new DevExpress.XtraEditors.SimpleButton();
            this.Logo = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.TranslationInProgressPanel = new DevExpress.XtraWaitForm.ProgressPanel();
            this.SlidesProgressBar = new DevExpress.XtraEditors.ProgressBarControl();
            this.TextsProgressBar = new DevExpress.XtraEditors.ProgressBarControl();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SlidesProgressBar.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TextsProgressBar.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // DisclaimerLabel
            // 
            this.DisclaimerLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.DisclaimerLabel.Appearance.ForeColor = System.Drawing.Color.FromArgb(192, 42, 38);
            this.DisclaimerLabel.Appearance.Options.UseForeColor = true;
            this.DisclaimerLabel.Appearance.Options.UseTextOptions = true;
            this.DisclaimerLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.DisclaimerLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.DisclaimerLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.DisclaimerLabel.Location = new System.Drawing.Point(3, 88);
            this.DisclaimerLabel.Name = "DisclaimerLabel";
            this.DisclaimerLabel.Size = new System.Drawing.Size(422, 38);
            this.DisclaimerLabel.TabIndex = 0;
            this.DisclaimerLabel.Text = "Contents generated or edited by AI may be incorrect.\r\nPlease check the results carefully.";
            // 
            // TranslationButton
            // 
            this.TranslationButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.TranslationButton.Location = new System.Drawing.Point(431, 99);
            this.TranslationButton.Name = "TranslationButton";
            this.TranslationButton.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.True;
            this.TranslationButton.Size = new System.Drawing.Size(76, 20);
            this.TranslationButton.TabIndex = 14;
            this.TranslationButton.Text = "&Translate";
            this.TranslationButton.ToolTipTitle = "Translate";
            this.TranslationButton.Click += new System.EventHandler(this.TranslationButton_Click);
            // 
            // Logo
            // 
            this.Logo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.Logo.Image = telteZo.Properties.Resources.Logo32;
            this.Logo.Location = new System.Drawing.Point(478, 0);
            this.Logo.Margin = new System.Windows.Forms.Padding(0);
            this.Logo.Name = "Logo";
            this.Logo.Size = new System.Drawing.Size(32, 32);
            this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Logo.TabIndex = 110;
            this.Logo.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 82F));
            this.tableLayoutPanel2.Controls.Add(this.Logo, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.TranslationButton, 1, 3);
            this.tableLayoutPanel2.Controls.Add(this.DisclaimerLabel, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.TranslationInProgressPanel, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.SlidesProgressBar, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.TextsProgressBar, 0, 2);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(10, 10);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 4;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.Size = new System.Drawing.Size(510, 133);
            this.tableLayoutPanel2.TabIndex = 126;
            // 
            // TranslationInProgressPanel
            // 
            this.TranslationInProgressPanel.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.TranslationInProgressPanel.Appearance.ForeColor = System.Drawing.Color.FromArgb(192, 42, 38);
            this.TranslationInProgressPanel.Appearance.Options.UseBackColor = true;
            this.TranslationInProgressPanel.Appearance.Options.UseForeColor = true;
            this.TranslationInProgressPanel.BarAnimationElementThickness = 2;
            this.TranslationInProgressPanel.Caption = "Translation in progress";
            this.TranslationInProgressPanel.ContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.TranslationInProgressPanel.Description = "Selected text elements are being translated ...";
            this.TranslationInProgressPanel.Location = new System.Drawing.Point(3, 3);
            this.TranslationInProgressPanel.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.TranslationInProgressPanel.LookAndFeel.UseDefaultLookAndFeel = false;
            this.TranslationInProgressPanel.Name = "TranslationInProgressPanel";
            this.TranslationInProgressPanel.Size = new System.Drawing.Size(422, 53);
            this.TranslationInProgressPanel.TabIndex = 16;
            this.TranslationInProgressPanel.WaitAnimationType = DevExpress.Utils.Animation.WaitingAnimatorType.Line;
            // 
            // SlidesProgressBar
            // 
            this.SlidesProgressBar.Location = new System.Drawing.Point(3, 62);
            this.SlidesProgressBar.Name = "SlidesProgressBar";
            this.SlidesProgressBar.Properties.EndColor = System.Drawing.Color.FromArgb(192, 42, 38);
            this.SlidesProgressBar.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.SlidesProgressBar.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.SlidesProgressBar.Properties.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Solid;
            this.SlidesProgressBar.Properties.ShowTitle = true;
            this.SlidesProgressBar.Properties.StartColor = System.Drawing.Color.FromArgb(192, 42, 38);
            this.SlidesProgressBar.Size = new System.Drawing.Size(422, 1);
            this.SlidesProgressBar.TabIndex = 17;
            // 
            // TextsProgressBar
            // 
            this.TextsProgressBar.Location = new System.Drawing.Point(3, 62);
            this.TextsProgressBar.Name = "TextsProgressBar";
            this.TextsProgressBar.Properties.EndColor = System.Drawing.Color.FromArgb(192, 42, 38);
            this.TextsProgressBar.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.TextsProgressBar.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.TextsProgressBar.Properties.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Solid;
            this.TextsProgressBar.Properties.ShowTitle = true;
            this.TextsProgressBar.Properties.StartColor = System.Drawing.Color.FromArgb(192, 42, 38);
            this.TextsProgressBar.Size = new System.Drawing.Size(422, 20);
            this.TextsProgressBar.TabIndex = 18;
            // 
            // AITranslationProgressForm
            // 
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(530, 153);
            this.Controls.Add(this.tableLayoutPanel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = telteZo.Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(540, 300);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(540, 185);
            this.Name = "AITranslationProgressForm";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "AI Translation Progress";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AITranslationProgressForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.AITranslationProgressForm_FormClosed);
            this.Load += new System.EventHandler(this.AITranslationProgressForm_Load);
            this.Shown += new System.EventHandler(this.AITranslationProgressForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SlidesProgressBar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TextsProgressBar.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.SimpleButton TranslationButton;
        private DevExpress.XtraEditors.LabelControl DisclaimerLabel;
        private System.Windows.Forms.PictureBox Logo;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private DevExpress.XtraWaitForm.ProgressPanel TranslationInProgressPanel;
        private DevExpress.XtraEditors.ProgressBarControl SlidesProgressBar;
        private DevExpress.XtraEditors.ProgressBarControl TextsProgressBar;
    }
}
