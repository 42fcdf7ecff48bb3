namespace telteZo.Modules.ExtractSlides
{
	partial class ProtectPdfForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
			this.OkButton = new DevExpress.XtraEditors.SimpleButton();
			this.Logo = new System.Windows.Forms.PictureBox();
			this.Heading = new DevExpress.XtraEditors.LabelControl();
			this.OwnerPasswordEdit = new DevExpress.XtraEditors.TextEdit();
			this.OwnerPasswordLabel = new DevExpress.XtraEditors.LabelControl();
			this.PrintingNoneRadio = new DevExpress.XtraEditors.CheckEdit();
			this.PrintingLowRadio = new DevExpress.XtraEditors.CheckEdit();
			this.PrintingHighRadio = new DevExpress.XtraEditors.CheckEdit();
			this.UserPasswordEdit = new DevExpress.XtraEditors.TextEdit();
			this.UserPasswordLabel = new DevExpress.XtraEditors.LabelControl();
			this.PrintingLabel = new DevExpress.XtraEditors.LabelControl();
			this.ExtractContentCheck = new DevExpress.XtraEditors.CheckEdit();
			this.AccessibilityExtractContentCheck = new DevExpress.XtraEditors.CheckEdit();
			this.AnnotationsCheck = new DevExpress.XtraEditors.CheckEdit();
			this.ModifyDocumentCheck = new DevExpress.XtraEditors.CheckEdit();
			this.AccessLabel = new DevExpress.XtraEditors.LabelControl();
			this.ModificationsLabel = new DevExpress.XtraEditors.LabelControl();
			this.AssembleDocumentCheck = new DevExpress.XtraEditors.CheckEdit();
			this.PasswordsLabel = new DevExpress.XtraEditors.LabelControl();
			this.ButtonPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.OwnerPasswordEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PrintingNoneRadio.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PrintingLowRadio.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PrintingHighRadio.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.UserPasswordEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ExtractContentCheck.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.AccessibilityExtractContentCheck.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.AnnotationsCheck.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ModifyDocumentCheck.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.AssembleDocumentCheck.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// ButtonPanel
			// 
			this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
			this.ButtonPanel.Controls.Add(this.CloseButton);
			this.ButtonPanel.Controls.Add(this.OkButton);
			this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this.ButtonPanel.Location = new System.Drawing.Point(10, 331);
			this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
			this.ButtonPanel.Name = "ButtonPanel";
			this.ButtonPanel.Size = new System.Drawing.Size(374, 23);
			this.ButtonPanel.TabIndex = 10;
			// 
			// CloseButton
			// 
			this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CloseButton.Location = new System.Drawing.Point(277, 0);
			this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size(97, 23);
			this.CloseButton.TabIndex = 12;
			this.CloseButton.Text = "Do &Not Protect";
			this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
			// 
			// OkButton
			// 
			this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OkButton.Location = new System.Drawing.Point(167, 0);
			this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.OkButton.Name = "OkButton";
			this.OkButton.Size = new System.Drawing.Size(100, 23);
			this.OkButton.TabIndex = 11;
			this.OkButton.Text = "&Protect";
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// Logo
			// 
			this.Logo.Image = global::telteZo.Properties.Resources.Logo32;
			this.Logo.Location = new System.Drawing.Point(10, 10);
			this.Logo.Margin = new System.Windows.Forms.Padding(0);
			this.Logo.Name = "Logo";
			this.Logo.Size = new System.Drawing.Size(32, 32);
			this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.Logo.TabIndex = 11;
			this.Logo.TabStop = false;
			// 
			// Heading
			// 
			this.Heading.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
			this.Heading.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
			this.Heading.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.Heading.Location = new System.Drawing.Point(52, 10);
			this.Heading.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.Heading.Name = "Heading";
			this.Heading.Size = new System.Drawing.Size(332, 32);
			this.Heading.TabIndex = 12;
			this.Heading.Text = "Please specify what users shall be permitted to do with this PDF document";
			// 
			// OwnerPasswordEdit
			// 
			this.OwnerPasswordEdit.Location = new System.Drawing.Point(52, 298);
			this.OwnerPasswordEdit.Margin = new System.Windows.Forms.Padding(3, 0, 0, 3);
			this.OwnerPasswordEdit.Name = "OwnerPasswordEdit";
			this.OwnerPasswordEdit.Size = new System.Drawing.Size(161, 20);
			this.OwnerPasswordEdit.TabIndex = 9;
			// 
			// OwnerPasswordLabel
			// 
			this.OwnerPasswordLabel.Location = new System.Drawing.Point(52, 282);
			this.OwnerPasswordLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.OwnerPasswordLabel.Name = "OwnerPasswordLabel";
			this.OwnerPasswordLabel.Size = new System.Drawing.Size(95, 13);
			this.OwnerPasswordLabel.TabIndex = 14;
			this.OwnerPasswordLabel.Text = "Change permissions";
			// 
			// PrintingNoneRadio
			// 
			this.PrintingNoneRadio.Location = new System.Drawing.Point(50, 102);
			this.PrintingNoneRadio.Margin = new System.Windows.Forms.Padding(0);
			this.PrintingNoneRadio.Name = "PrintingNoneRadio";
			this.PrintingNoneRadio.Properties.Caption = "Not permitted";
			this.PrintingNoneRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Svg13;
			this.PrintingNoneRadio.Properties.RadioGroupIndex = 0;
			this.PrintingNoneRadio.Size = new System.Drawing.Size(334, 19);
			this.PrintingNoneRadio.TabIndex = 1;
			this.PrintingNoneRadio.TabStop = false;
			// 
			// PrintingLowRadio
			// 
			this.PrintingLowRadio.Location = new System.Drawing.Point(50, 83);
			this.PrintingLowRadio.Margin = new System.Windows.Forms.Padding(0);
			this.PrintingLowRadio.Name = "PrintingLowRadio";
			this.PrintingLowRadio.Properties.Caption = "Permit printing in low resolution only (150 dpi)";
			this.PrintingLowRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Svg13;
			this.PrintingLowRadio.Properties.RadioGroupIndex = 0;
			this.PrintingLowRadio.Size = new System.Drawing.Size(334, 19);
			this.PrintingLowRadio.TabIndex = 2;
			this.PrintingLowRadio.TabStop = false;
			// 
			// PrintingHighRadio
			// 
			this.PrintingHighRadio.EditValue = true;
			this.PrintingHighRadio.Location = new System.Drawing.Point(50, 64);
			this.PrintingHighRadio.Margin = new System.Windows.Forms.Padding(0);
			this.PrintingHighRadio.Name = "PrintingHighRadio";
			this.PrintingHighRadio.Properties.Caption = "Permit printing in high resolution";
			this.PrintingHighRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Svg13;
			this.PrintingHighRadio.Properties.RadioGroupIndex = 0;
			this.PrintingHighRadio.Size = new System.Drawing.Size(334, 19);
			this.PrintingHighRadio.TabIndex = 3;
			// 
			// UserPasswordEdit
			// 
			this.UserPasswordEdit.Location = new System.Drawing.Point(223, 298);
			this.UserPasswordEdit.Margin = new System.Windows.Forms.Padding(10, 0, 0, 3);
			this.UserPasswordEdit.Name = "UserPasswordEdit";
			this.UserPasswordEdit.Size = new System.Drawing.Size(161, 20);
			this.UserPasswordEdit.TabIndex = 10;
			// 
			// UserPasswordLabel
			// 
			this.UserPasswordLabel.Location = new System.Drawing.Point(223, 282);
			this.UserPasswordLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.UserPasswordLabel.Name = "UserPasswordLabel";
			this.UserPasswordLabel.Size = new System.Drawing.Size(76, 13);
			this.UserPasswordLabel.TabIndex = 14;
			this.UserPasswordLabel.Text = "Open document";
			// 
			// PrintingLabel
			// 
			this.PrintingLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.PrintingLabel.Location = new System.Drawing.Point(52, 48);
			this.PrintingLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			this.PrintingLabel.Name = "PrintingLabel";
			this.PrintingLabel.Size = new System.Drawing.Size(42, 13);
			this.PrintingLabel.TabIndex = 14;
			this.PrintingLabel.Text = "Printing";
			// 
			// ExtractContentCheck
			// 
			this.ExtractContentCheck.Location = new System.Drawing.Point(50, 143);
			this.ExtractContentCheck.Margin = new System.Windows.Forms.Padding(0);
			this.ExtractContentCheck.Name = "ExtractContentCheck";
			this.ExtractContentCheck.Properties.Caption = "Permit copying of text, images and other content";
			this.ExtractContentCheck.Size = new System.Drawing.Size(334, 19);
			this.ExtractContentCheck.TabIndex = 4;
			this.ExtractContentCheck.Click += new System.EventHandler(this.ExtractContentCheck_Click);
			// 
			// AccessibilityExtractContentCheck
			// 
			this.AccessibilityExtractContentCheck.Location = new System.Drawing.Point(50, 162);
			this.AccessibilityExtractContentCheck.Margin = new System.Windows.Forms.Padding(0);
			this.AccessibilityExtractContentCheck.Name = "AccessibilityExtractContentCheck";
			this.AccessibilityExtractContentCheck.Properties.Caption = "Permit text access for screen readers (accessibility)";
			this.AccessibilityExtractContentCheck.Size = new System.Drawing.Size(334, 19);
			this.AccessibilityExtractContentCheck.TabIndex = 5;
			this.AccessibilityExtractContentCheck.Click += new System.EventHandler(this.AccessibilityExtractContentCheck_Click);
			// 
			// AnnotationsCheck
			// 
			this.AnnotationsCheck.Location = new System.Drawing.Point(50, 241);
			this.AnnotationsCheck.Margin = new System.Windows.Forms.Padding(0);
			this.AnnotationsCheck.Name = "AnnotationsCheck";
			this.AnnotationsCheck.Properties.Caption = "Permit annotations";
			this.AnnotationsCheck.Size = new System.Drawing.Size(334, 19);
			this.AnnotationsCheck.TabIndex = 8;
			// 
			// ModifyDocumentCheck
			// 
			this.ModifyDocumentCheck.Location = new System.Drawing.Point(50, 203);
			this.ModifyDocumentCheck.Margin = new System.Windows.Forms.Padding(0);
			this.ModifyDocumentCheck.Name = "ModifyDocumentCheck";
			this.ModifyDocumentCheck.Properties.Caption = "Permit modifying the document";
			this.ModifyDocumentCheck.Size = new System.Drawing.Size(334, 19);
			this.ModifyDocumentCheck.TabIndex = 6;
			// 
			// AccessLabel
			// 
			this.AccessLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.AccessLabel.Location = new System.Drawing.Point(52, 127);
			this.AccessLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			this.AccessLabel.Name = "AccessLabel";
			this.AccessLabel.Size = new System.Drawing.Size(34, 13);
			this.AccessLabel.TabIndex = 14;
			this.AccessLabel.Text = "Access";
			// 
			// ModificationsLabel
			// 
			this.ModificationsLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ModificationsLabel.Location = new System.Drawing.Point(52, 187);
			this.ModificationsLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			this.ModificationsLabel.Name = "ModificationsLabel";
			this.ModificationsLabel.Size = new System.Drawing.Size(72, 13);
			this.ModificationsLabel.TabIndex = 14;
			this.ModificationsLabel.Text = "Modifications";
			// 
			// AssembleDocumentCheck
			// 
			this.AssembleDocumentCheck.Location = new System.Drawing.Point(50, 222);
			this.AssembleDocumentCheck.Margin = new System.Windows.Forms.Padding(0);
			this.AssembleDocumentCheck.Name = "AssembleDocumentCheck";
			this.AssembleDocumentCheck.Properties.Caption = "Permit assembling the document";
			this.AssembleDocumentCheck.Size = new System.Drawing.Size(334, 19);
			this.AssembleDocumentCheck.TabIndex = 7;
			// 
			// PasswordsLabel
			// 
			this.PasswordsLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.PasswordsLabel.Location = new System.Drawing.Point(52, 266);
			this.PasswordsLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			this.PasswordsLabel.Name = "PasswordsLabel";
			this.PasswordsLabel.Size = new System.Drawing.Size(110, 13);
			this.PasswordsLabel.TabIndex = 14;
			this.PasswordsLabel.Text = "Passwords (optional)";
			// 
			// ProtectPdfForm
			// 
			this.AcceptButton = this.OkButton;
			this.Appearance.BackColor = System.Drawing.Color.White;
			this.Appearance.Options.UseBackColor = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.CloseButton;
			this.ClientSize = new System.Drawing.Size(394, 365);
			this.Controls.Add(this.PrintingHighRadio);
			this.Controls.Add(this.PrintingLowRadio);
			this.Controls.Add(this.AccessibilityExtractContentCheck);
			this.Controls.Add(this.AssembleDocumentCheck);
			this.Controls.Add(this.ModifyDocumentCheck);
			this.Controls.Add(this.AnnotationsCheck);
			this.Controls.Add(this.ExtractContentCheck);
			this.Controls.Add(this.PrintingNoneRadio);
			this.Controls.Add(this.UserPasswordLabel);
			this.Controls.Add(this.PasswordsLabel);
			this.Controls.Add(this.ModificationsLabel);
			this.Controls.Add(this.AccessLabel);
			this.Controls.Add(this.PrintingLabel);
			this.Controls.Add(this.OwnerPasswordLabel);
			this.Controls.Add(this.UserPasswordEdit);
			this.Controls.Add(this.OwnerPasswordEdit);
			this.Controls.Add(this.Heading);
			this.Controls.Add(this.Logo);
			this.Controls.Add(this.ButtonPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = global::telteZo.Properties.Resources.Logo;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProtectPdfForm";
			this.Padding = new System.Windows.Forms.Padding(10);
			this.ShowIcon = true;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Protect PDF";
			this.ButtonPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.OwnerPasswordEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PrintingNoneRadio.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PrintingLowRadio.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PrintingHighRadio.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.UserPasswordEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ExtractContentCheck.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.AccessibilityExtractContentCheck.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.AnnotationsCheck.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ModifyDocumentCheck.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.AssembleDocumentCheck.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.FlowLayoutPanel ButtonPanel;
		private DevExpress.XtraEditors.SimpleButton CloseButton;
		private DevExpress.XtraEditors.SimpleButton OkButton;
		private System.Windows.Forms.PictureBox Logo;
		private DevExpress.XtraEditors.LabelControl Heading;
		public DevExpress.XtraEditors.TextEdit OwnerPasswordEdit;
		private DevExpress.XtraEditors.LabelControl OwnerPasswordLabel;
		public DevExpress.XtraEditors.TextEdit UserPasswordEdit;
		private DevExpress.XtraEditors.LabelControl UserPasswordLabel;
		private DevExpress.XtraEditors.LabelControl PrintingLabel;
		private DevExpress.XtraEditors.LabelControl AccessLabel;
		private DevExpress.XtraEditors.LabelControl ModificationsLabel;
		private DevExpress.XtraEditors.LabelControl PasswordsLabel;

		public DevExpress.XtraEditors.CheckEdit PrintingNoneRadio;
		public DevExpress.XtraEditors.CheckEdit PrintingLowRadio;
		public DevExpress.XtraEditors.CheckEdit PrintingHighRadio;
		public DevExpress.XtraEditors.CheckEdit ExtractContentCheck;
		public DevExpress.XtraEditors.CheckEdit AccessibilityExtractContentCheck;
		public DevExpress.XtraEditors.CheckEdit AnnotationsCheck;
		public DevExpress.XtraEditors.CheckEdit ModifyDocumentCheck;
		public DevExpress.XtraEditors.CheckEdit AssembleDocumentCheck;
	}
}
