namespace telteZo.Forms
{
	partial class Activation
	{
		private System.ComponentModel.IContainer components = null;

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.Welcome = new DevExpress.XtraEditors.LabelControl();
			this.LicenseUserEdit = new DevExpress.XtraEditors.TextEdit();
			this.LicenseKeyEdit = new DevExpress.XtraEditors.TextEdit();
			this.LicenseOrgEdit = new DevExpress.XtraEditors.TextEdit();
			this.LicenseEmailEdit = new DevExpress.XtraEditors.TextEdit();
			this.LicenseInfoTable = new System.Windows.Forms.TableLayoutPanel();
			this.LicenseKeyLabel = new DevExpress.XtraEditors.LabelControl();
			this.LicenseUserLabel = new DevExpress.XtraEditors.LabelControl();
			this.LicenseOrgLabel = new DevExpress.XtraEditors.LabelControl();
			this.LicenseEmailLabel = new DevExpress.XtraEditors.LabelControl();
			this.NewsletterCheck = new DevExpress.XtraEditors.CheckEdit();
			this.PrivacyCheck = new DevExpress.XtraEditors.CheckEdit();
			this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
			this.ActivateButton = new DevExpress.XtraEditors.SimpleButton();
			this.TrialButton = new DevExpress.XtraEditors.SimpleButton();
			this.Info = new DevExpress.XtraEditors.LabelControl();
			this.NewsletterLabel = new DevExpress.XtraEditors.LabelControl();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.PrivacyLabel = new global::telteZo.Controls.LinkLabel();
			this.VersionLabel = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.LicenseUserEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.LicenseKeyEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.LicenseOrgEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.LicenseEmailEdit.Properties)).BeginInit();
			this.LicenseInfoTable.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.NewsletterCheck.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PrivacyCheck.Properties)).BeginInit();
			this.ButtonPanel.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// Welcome
			// 
			this.Welcome.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.Welcome.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
			this.Welcome.Appearance.Options.UseBackColor = true;
			this.Welcome.Appearance.Options.UseFont = true;
			this.Welcome.Appearance.Options.UseTextOptions = true;
			this.Welcome.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.Welcome.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.Welcome.Location = new System.Drawing.Point(61, 19);
			this.Welcome.Margin = new System.Windows.Forms.Padding(10, 10, 0, 2);
			this.Welcome.Name = "Welcome";
			this.Welcome.Size = new System.Drawing.Size(304, 18);
			this.Welcome.TabIndex = 17;
			this.Welcome.Text = "Welcome";
			// 
			// LicenseUserEdit
			// 
			this.LicenseUserEdit.Location = new System.Drawing.Point(66, 22);
			this.LicenseUserEdit.Margin = new System.Windows.Forms.Padding(5, 0, 0, 1);
			this.LicenseUserEdit.Name = "LicenseUserEdit";
			this.LicenseUserEdit.Properties.NullValuePromptShowForEmptyValue = true;
			this.LicenseUserEdit.Size = new System.Drawing.Size(279, 20);
			this.LicenseUserEdit.TabIndex = 2;
			// 
			// LicenseKeyEdit
			// 
			this.LicenseKeyEdit.Location = new System.Drawing.Point(66, 0);
			this.LicenseKeyEdit.Margin = new System.Windows.Forms.Padding(5, 0, 0, 1);
			this.LicenseKeyEdit.Name = "LicenseKeyEdit";
			this.LicenseKeyEdit.Properties.Mask.EditMask = "0000-0000-0000-0000";
			this.LicenseKeyEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Simple;
			this.LicenseKeyEdit.Properties.MaxLength = 19;
			this.LicenseKeyEdit.Properties.NullValuePromptShowForEmptyValue = true;
			this.LicenseKeyEdit.Size = new System.Drawing.Size(279, 20);
			this.LicenseKeyEdit.TabIndex = 1;
			// 
			// LicenseOrgEdit
			// 
			this.LicenseOrgEdit.Location = new System.Drawing.Point(66, 44);
			this.LicenseOrgEdit.Margin = new System.Windows.Forms.Padding(5, 0, 0, 1);
			this.LicenseOrgEdit.Name = "LicenseOrgEdit";
			this.LicenseOrgEdit.Properties.NullValuePromptShowForEmptyValue = true;
			this.LicenseOrgEdit.Size = new System.Drawing.Size(279, 20);
			this.LicenseOrgEdit.TabIndex = 3;
			// 
			// LicenseEmailEdit
			// 
			this.LicenseEmailEdit.Location = new System.Drawing.Point(66, 66);
			this.LicenseEmailEdit.Margin = new System.Windows.Forms.Padding(5, 0, 0, 1);
			this.LicenseEmailEdit.Name = "LicenseEmailEdit";
			this.LicenseEmailEdit.Properties.Mask.EditMask = "[a-zA-Z0-9.\\-_]+@[a-zA-Z0-9\\-\\.]+\\.[A-Za-z]{2,}";
			this.LicenseEmailEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
			this.LicenseEmailEdit.Properties.MaxLength = 255;
			this.LicenseEmailEdit.Properties.NullValuePromptShowForEmptyValue = true;
			this.LicenseEmailEdit.Size = new System.Drawing.Size(279, 20);
			this.LicenseEmailEdit.TabIndex = 4;
			// 
			// LicenseInfoTable
			// 
			this.LicenseInfoTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.LicenseInfoTable.BackColor = System.Drawing.Color.Transparent;
			this.LicenseInfoTable.ColumnCount = 2;
			this.LicenseInfoTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.LicenseInfoTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.LicenseInfoTable.Controls.Add(this.LicenseKeyLabel, 0, 0);
			this.LicenseInfoTable.Controls.Add(this.LicenseUserLabel, 0, 1);
			this.LicenseInfoTable.Controls.Add(this.LicenseOrgLabel, 0, 2);
			this.LicenseInfoTable.Controls.Add(this.LicenseEmailLabel, 0, 3);
			this.LicenseInfoTable.Controls.Add(this.LicenseKeyEdit, 1, 0);
			this.LicenseInfoTable.Controls.Add(this.LicenseUserEdit, 1, 1);
			this.LicenseInfoTable.Controls.Add(this.LicenseOrgEdit, 1, 2);
			this.LicenseInfoTable.Controls.Add(this.LicenseEmailEdit, 1, 3);
			this.LicenseInfoTable.Location = new System.Drawing.Point(20, 92);
			this.LicenseInfoTable.Margin = new System.Windows.Forms.Padding(0);
			this.LicenseInfoTable.Name = "LicenseInfoTable";
			this.LicenseInfoTable.RowCount = 4;
			this.LicenseInfoTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
			this.LicenseInfoTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
			this.LicenseInfoTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
			this.LicenseInfoTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.LicenseInfoTable.Size = new System.Drawing.Size(345, 89);
			this.LicenseInfoTable.TabIndex = 0;
			// 
			// LicenseKeyLabel
			// 
			this.LicenseKeyLabel.AllowHtmlString = true;
			this.LicenseKeyLabel.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.LicenseKeyLabel.Appearance.Options.UseBackColor = true;
			this.LicenseKeyLabel.Appearance.Options.UseTextOptions = true;
			this.LicenseKeyLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.LicenseKeyLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LicenseKeyLabel.Location = new System.Drawing.Point(0, 3);
			this.LicenseKeyLabel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.LicenseKeyLabel.Name = "LicenseKeyLabel";
			this.LicenseKeyLabel.Size = new System.Drawing.Size(61, 19);
			this.LicenseKeyLabel.TabIndex = 28;
			this.LicenseKeyLabel.Text = "License Key";
			// 
			// LicenseUserLabel
			// 
			this.LicenseUserLabel.AllowHtmlString = true;
			this.LicenseUserLabel.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.LicenseUserLabel.Appearance.Options.UseBackColor = true;
			this.LicenseUserLabel.Appearance.Options.UseTextOptions = true;
			this.LicenseUserLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.LicenseUserLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LicenseUserLabel.Location = new System.Drawing.Point(0, 25);
			this.LicenseUserLabel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.LicenseUserLabel.Name = "LicenseUserLabel";
			this.LicenseUserLabel.Size = new System.Drawing.Size(61, 19);
			this.LicenseUserLabel.TabIndex = 29;
			this.LicenseUserLabel.Text = "Name";
			// 
			// LicenseOrgLabel
			// 
			this.LicenseOrgLabel.AllowHtmlString = true;
			this.LicenseOrgLabel.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.LicenseOrgLabel.Appearance.Options.UseBackColor = true;
			this.LicenseOrgLabel.Appearance.Options.UseTextOptions = true;
			this.LicenseOrgLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.LicenseOrgLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LicenseOrgLabel.Location = new System.Drawing.Point(0, 47);
			this.LicenseOrgLabel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.LicenseOrgLabel.Name = "LicenseOrgLabel";
			this.LicenseOrgLabel.Size = new System.Drawing.Size(61, 19);
			this.LicenseOrgLabel.TabIndex = 30;
			this.LicenseOrgLabel.Text = "Organization";
			// 
			// LicenseEmailLabel
			// 
			this.LicenseEmailLabel.AllowHtmlString = true;
			this.LicenseEmailLabel.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.LicenseEmailLabel.Appearance.Options.UseBackColor = true;
			this.LicenseEmailLabel.Appearance.Options.UseTextOptions = true;
			this.LicenseEmailLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.LicenseEmailLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LicenseEmailLabel.Location = new System.Drawing.Point(0, 69);
			this.LicenseEmailLabel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.LicenseEmailLabel.Name = "LicenseEmailLabel";
			this.LicenseEmailLabel.Size = new System.Drawing.Size(61, 20);
			this.LicenseEmailLabel.TabIndex = 31;
			this.LicenseEmailLabel.Text = "E-mail";
			// 
			// NewsletterCheck
			// 
			this.NewsletterCheck.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.NewsletterCheck.EditValue = true;
			this.NewsletterCheck.Location = new System.Drawing.Point(0, 1);
			this.NewsletterCheck.Margin = new System.Windows.Forms.Padding(0);
			this.NewsletterCheck.Name = "NewsletterCheck";
			this.NewsletterCheck.Properties.Caption = "";
			this.NewsletterCheck.Size = new System.Drawing.Size(20, 19);
			this.NewsletterCheck.TabIndex = 5;
			// 
			// PrivacyCheck
			// 
			this.PrivacyCheck.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.PrivacyCheck.Location = new System.Drawing.Point(0, 24);
			this.PrivacyCheck.Margin = new System.Windows.Forms.Padding(0);
			this.PrivacyCheck.Name = "PrivacyCheck";
			this.PrivacyCheck.Properties.Caption = "";
			this.PrivacyCheck.Size = new System.Drawing.Size(20, 19);
			this.PrivacyCheck.TabIndex = 6;
			// 
			// ButtonPanel
			// 
			this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
			this.ButtonPanel.Controls.Add(this.CloseButton);
			this.ButtonPanel.Controls.Add(this.ActivateButton);
			this.ButtonPanel.Controls.Add(this.TrialButton);
			this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this.ButtonPanel.Location = new System.Drawing.Point(20, 226);
			this.ButtonPanel.Name = "ButtonPanel";
			this.ButtonPanel.Size = new System.Drawing.Size(345, 23);
			this.ButtonPanel.TabIndex = 7;
			// 
			// CloseButton
			// 
			this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CloseButton.Location = new System.Drawing.Point(283, 0);
			this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size(62, 23);
			this.CloseButton.TabIndex = 10;
			this.CloseButton.Text = "Close ";
			this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
			// 
			// ActivateButton
			// 
			this.ActivateButton.Location = new System.Drawing.Point(173, 0);
			this.ActivateButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.ActivateButton.Name = "ActivateButton";
			this.ActivateButton.Size = new System.Drawing.Size(100, 23);
			this.ActivateButton.TabIndex = 9;
			this.ActivateButton.Text = "Activate";
			this.ActivateButton.Click += new System.EventHandler(this.ActivateButton_Click);
			// 
			// TrialButton
			// 
			this.TrialButton.Location = new System.Drawing.Point(83, 0);
			this.TrialButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.TrialButton.Name = "TrialButton";
			this.TrialButton.Size = new System.Drawing.Size(80, 23);
			this.TrialButton.TabIndex = 8;
			this.TrialButton.Text = "30 Day Trial";
			this.TrialButton.Click += new System.EventHandler(this.TrialButton_Click);
			// 
			// Info
			// 
			this.Info.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.Info.Appearance.Options.UseBackColor = true;
			this.Info.Appearance.Options.UseTextOptions = true;
			this.Info.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.Info.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
			this.Info.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.Info.Location = new System.Drawing.Point(61, 37);
			this.Info.Margin = new System.Windows.Forms.Padding(0, 10, 10, 2);
			this.Info.Name = "Info";
			this.Info.Size = new System.Drawing.Size(304, 54);
			this.Info.TabIndex = 31;
			this.Info.Text = "Info";
			// 
			// NewsletterLabel
			// 
			this.NewsletterLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.NewsletterLabel.Location = new System.Drawing.Point(20, 4);
			this.NewsletterLabel.Margin = new System.Windows.Forms.Padding(0);
			this.NewsletterLabel.Name = "NewsletterLabel";
			this.NewsletterLabel.Size = new System.Drawing.Size(282, 13);
			this.NewsletterLabel.TabIndex = 32;
			this.NewsletterLabel.Text = "I would like to sign up for the Sample Vendor Newsletter";
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.Controls.Add(this.NewsletterCheck, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.PrivacyLabel, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.NewsletterLabel, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.PrivacyCheck, 0, 1);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(20, 180);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 2;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(345, 45);
			this.tableLayoutPanel1.TabIndex = 33;
			// 
			// PrivacyLabel
			// 
			this.PrivacyLabel.AllowHtmlString = true;
			this.PrivacyLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.PrivacyLabel.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.PrivacyLabel.Appearance.Options.UseBackColor = true;
			this.PrivacyLabel.Location = new System.Drawing.Point(20, 27);
			this.PrivacyLabel.Margin = new System.Windows.Forms.Padding(0);
			this.PrivacyLabel.Name = "PrivacyLabel";
			this.PrivacyLabel.Size = new System.Drawing.Size(234, 13);
			this.PrivacyLabel.TabIndex = 20;
			this.PrivacyLabel.Text = "I have read the Privacy Policy and I agree with it";
			// 
			// VersionLabel
			// 
			this.VersionLabel.Appearance.ForeColor = System.Drawing.Color.Silver;
			this.VersionLabel.Appearance.Options.UseForeColor = true;
			this.VersionLabel.Appearance.Options.UseTextOptions = true;
			this.VersionLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.VersionLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.VersionLabel.Location = new System.Drawing.Point(61, 5);
			this.VersionLabel.Name = "VersionLabel";
			this.VersionLabel.Size = new System.Drawing.Size(304, 13);
			this.VersionLabel.TabIndex = 34;
			this.VersionLabel.Text = "v0.0.0.0";
			// 
			// Activation
			// 
			this.AcceptButton = this.ActivateButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackgroundImageLayoutStore = System.Windows.Forms.ImageLayout.Stretch;
			this.BackgroundImageStore = global::telteZo.Resources.Forms.Activation.Background_SmallLogo;
			this.CancelButton = this.CloseButton;
			this.ClientSize = new System.Drawing.Size(424, 259);
			this.ControlBox = false;
			this.Controls.Add(this.VersionLabel);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Controls.Add(this.ButtonPanel);
			this.Controls.Add(this.Info);
			this.Controls.Add(this.LicenseInfoTable);
			this.Controls.Add(this.Welcome);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = global::telteZo.Properties.Resources.Logo;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Activation";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Shown += new System.EventHandler(this.Activation_Shown);
			((System.ComponentModel.ISupportInitialize)(this.LicenseUserEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.LicenseKeyEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.LicenseOrgEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.LicenseEmailEdit.Properties)).EndInit();
			this.LicenseInfoTable.ResumeLayout(false);
			this.LicenseInfoTable.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.NewsletterCheck.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PrivacyCheck.Properties)).EndInit();
			this.ButtonPanel.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		private DevExpress.XtraEditors.TextEdit LicenseUserEdit;
		private DevExpress.XtraEditors.TextEdit LicenseKeyEdit;
		private DevExpress.XtraEditors.TextEdit LicenseOrgEdit;
		private DevExpress.XtraEditors.TextEdit LicenseEmailEdit;
		private System.Windows.Forms.TableLayoutPanel LicenseInfoTable;
		private DevExpress.XtraEditors.LabelControl LicenseEmailLabel;
		private DevExpress.XtraEditors.LabelControl LicenseOrgLabel;
		private DevExpress.XtraEditors.LabelControl LicenseUserLabel;
		private DevExpress.XtraEditors.LabelControl LicenseKeyLabel;
		private DevExpress.XtraEditors.CheckEdit NewsletterCheck;
		private DevExpress.XtraEditors.CheckEdit PrivacyCheck;
		private System.Windows.Forms.FlowLayoutPanel ButtonPanel;
		private DevExpress.XtraEditors.SimpleButton CloseButton;
		private DevExpress.XtraEditors.SimpleButton ActivateButton;
		private DevExpress.XtraEditors.SimpleButton TrialButton;
		private global::telteZo.Controls.LinkLabel PrivacyLabel;
		private DevExpress.XtraEditors.LabelControl NewsletterLabel;
		public DevExpress.XtraEditors.LabelControl Welcome;
		public DevExpress.XtraEditors.LabelControl Info;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private DevExpress.XtraEditors.LabelControl VersionLabel;
	}
}
