using telteZo.Resources;

namespace telteZo.Forms
{
    partial class ErrorReport
    {
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Forms.ErrorReport));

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
            this.ErrorMessageHeading = new DevExpress.XtraEditors.LabelControl();
            this.ErrorDescription = new DevExpress.XtraEditors.MemoEdit();
            this.ErrorDescriptionHeading = new DevExpress.XtraEditors.LabelControl();
            this.ContactHeading = new DevExpress.XtraEditors.LabelControl();
            this.Apologies = new DevExpress.XtraEditors.LabelControl();
            this.NameEdit = new DevExpress.XtraEditors.TextEdit();
            this.NameLabel = new DevExpress.XtraEditors.LabelControl();
            this.ContactTable = new System.Windows.Forms.TableLayoutPanel();
            this.ContactEdit = new DevExpress.XtraEditors.TextEdit();
            this.ContactLabel = new DevExpress.XtraEditors.LabelControl();
            this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
            this.SendButton = new DevExpress.XtraEditors.SimpleButton();
            this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.ErrorMessage = new DevExpress.XtraEditors.MemoEdit();
            this.PrivacyPolicyLink = new telteZo.Controls.LinkLabel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorDescription.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NameEdit.Properties)).BeginInit();
            this.ContactTable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ContactEdit.Properties)).BeginInit();
            this.ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorMessage.Properties)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ErrorMessageHeading
            // 
            this.ErrorMessageHeading.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.ErrorMessageHeading.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.ErrorMessageHeading.Appearance.Options.UseBackColor = true;
            this.ErrorMessageHeading.Appearance.Options.UseFont = true;
            this.ErrorMessageHeading.Appearance.Options.UseTextOptions = true;
            this.ErrorMessageHeading.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.ErrorMessageHeading.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.ErrorMessageHeading.Location = new System.Drawing.Point(0, 0);
            this.ErrorMessageHeading.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.ErrorMessageHeading.Name = "ErrorMessageHeading";
            this.ErrorMessageHeading.Size = new System.Drawing.Size(345, 13);
            this.ErrorMessageHeading.TabIndex = 10;
            this.ErrorMessageHeading.Text = "Error Message Heading";
            // 
            // ErrorDescription
            // 
            this.ErrorDescription.Location = new System.Drawing.Point(0, 64);
            this.ErrorDescription.Margin = new System.Windows.Forms.Padding(0);
            this.ErrorDescription.Name = "ErrorDescription";
            this.ErrorDescription.Properties.NullValuePromptShowForEmptyValue = true;
            this.ErrorDescription.Size = new System.Drawing.Size(345, 32);
            this.ErrorDescription.TabIndex = 0;
            // 
            // ErrorDescriptionHeading
            // 
            this.ErrorDescriptionHeading.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.ErrorDescriptionHeading.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.ErrorDescriptionHeading.Appearance.Options.UseBackColor = true;
            this.ErrorDescriptionHeading.Appearance.Options.UseFont = true;
            this.ErrorDescriptionHeading.Appearance.Options.UseTextOptions = true;
            this.ErrorDescriptionHeading.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.ErrorDescriptionHeading.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.ErrorDescriptionHeading.Location = new System.Drawing.Point(0, 49);
            this.ErrorDescriptionHeading.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.ErrorDescriptionHeading.Name = "ErrorDescriptionHeading";
            this.ErrorDescriptionHeading.Size = new System.Drawing.Size(345, 13);
            this.ErrorDescriptionHeading.TabIndex = 14;
            this.ErrorDescriptionHeading.Text = "Error Description Heading";
            // 
            // ContactHeading
            // 
            this.ContactHeading.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.ContactHeading.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.ContactHeading.Appearance.Options.UseBackColor = true;
            this.ContactHeading.Appearance.Options.UseFont = true;
            this.ContactHeading.Appearance.Options.UseTextOptions = true;
            this.ContactHeading.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.ContactHeading.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.ContactHeading.Location = new System.Drawing.Point(0, 98);
            this.ContactHeading.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.ContactHeading.Name = "ContactHeading";
            this.ContactHeading.Size = new System.Drawing.Size(345, 13);
            this.ContactHeading.TabIndex = 15;
            this.ContactHeading.Text = "Contact Heading";
            // 
            // Apologies
            // 
            this.Apologies.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.Apologies.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.Apologies.Appearance.Options.UseBackColor = true;
            this.Apologies.Appearance.Options.UseFont = true;
            this.Apologies.Appearance.Options.UseTextOptions = true;
            this.Apologies.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.Apologies.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.Apologies.Location = new System.Drawing.Point(61, 19);
            this.Apologies.Margin = new System.Windows.Forms.Padding(10, 10, 0, 2);
            this.Apologies.Name = "Apologies";
            this.Apologies.Size = new System.Drawing.Size(304, 32);
            this.Apologies.TabIndex = 16;
            this.Apologies.Text = "Apologies";
            // 
            // NameEdit
            // 
            this.NameEdit.Location = new System.Drawing.Point(33, 0);
            this.NameEdit.Margin = new System.Windows.Forms.Padding(5, 0, 0, 1);
            this.NameEdit.Name = "NameEdit";
            this.NameEdit.Size = new System.Drawing.Size(312, 20);
            this.NameEdit.TabIndex = 2;
            // 
            // NameLabel
            // 
            this.NameLabel.AllowHtmlString = true;
            this.NameLabel.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.NameLabel.Appearance.Options.UseBackColor = true;
            this.NameLabel.Appearance.Options.UseTextOptions = true;
            this.NameLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.NameLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.NameLabel.Location = new System.Drawing.Point(0, 3);
            this.NameLabel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.NameLabel.Name = "NameLabel";
            this.NameLabel.Size = new System.Drawing.Size(28, 18);
            this.NameLabel.TabIndex = 18;
            this.NameLabel.Text = "Name";
            // 
            // ContactTable
            // 
            this.ContactTable.BackColor = System.Drawing.Color.Transparent;
            this.ContactTable.ColumnCount = 2;
            this.ContactTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.ContactTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.ContactTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.ContactTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.ContactTable.Controls.Add(this.ContactEdit, 1, 1);
            this.ContactTable.Controls.Add(this.ContactLabel, 0, 1);
            this.ContactTable.Controls.Add(this.NameLabel, 0, 0);
            this.ContactTable.Controls.Add(this.NameEdit, 1, 0);
            this.ContactTable.Location = new System.Drawing.Point(0, 113);
            this.ContactTable.Margin = new System.Windows.Forms.Padding(0);
            this.ContactTable.Name = "ContactTable";
            this.ContactTable.RowCount = 2;
            this.ContactTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.ContactTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.ContactTable.Size = new System.Drawing.Size(345, 42);
            this.ContactTable.TabIndex = 1;
            // 
            // ContactEdit
            // 
            this.ContactEdit.Location = new System.Drawing.Point(33, 21);
            this.ContactEdit.Margin = new System.Windows.Forms.Padding(5, 0, 0, 1);
            this.ContactEdit.Name = "ContactEdit";
            this.ContactEdit.Size = new System.Drawing.Size(312, 20);
            this.ContactEdit.TabIndex = 30;
            // 
            // ContactLabel
            // 
            this.ContactLabel.AllowHtmlString = true;
            this.ContactLabel.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.ContactLabel.Appearance.Options.UseBackColor = true;
            this.ContactLabel.Appearance.Options.UseTextOptions = true;
            this.ContactLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.ContactLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ContactLabel.Location = new System.Drawing.Point(0, 24);
            this.ContactLabel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.ContactLabel.Name = "ContactLabel";
            this.ContactLabel.Size = new System.Drawing.Size(28, 18);
            this.ContactLabel.TabIndex = 21;
            this.ContactLabel.Text = "E-mail";
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(296, 0);
            this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(49, 23);
            this.CloseButton.TabIndex = 6;
            this.CloseButton.Text = "Close";
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // SendButton
            // 
            this.SendButton.Location = new System.Drawing.Point(208, 0);
            this.SendButton.Margin = new System.Windows.Forms.Padding(0);
            this.SendButton.Name = "SendButton";
            this.SendButton.Size = new System.Drawing.Size(78, 23);
            this.SendButton.TabIndex = 5;
            this.SendButton.Text = "Send Report";
            this.SendButton.Click += new System.EventHandler(this.SendButton_Click);
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonPanel.Controls.Add(this.CloseButton);
            this.ButtonPanel.Controls.Add(this.SendButton);
            this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.ButtonPanel.Location = new System.Drawing.Point(20, 223);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(345, 23);
            this.ButtonPanel.TabIndex = 4;
            // 
            // ErrorMessage
            // 
            this.ErrorMessage.Location = new System.Drawing.Point(0, 15);
            this.ErrorMessage.Margin = new System.Windows.Forms.Padding(0);
            this.ErrorMessage.Name = "ErrorMessage";
            this.ErrorMessage.Properties.ReadOnly = true;
            this.ErrorMessage.Size = new System.Drawing.Size(345, 32);
            this.ErrorMessage.TabIndex = 30;
            // 
            // PrivacyPolicyLink
            // 
            this.PrivacyPolicyLink.AllowHtmlString = true;
            this.PrivacyPolicyLink.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.PrivacyPolicyLink.Location = new System.Drawing.Point(20, 228);
            this.PrivacyPolicyLink.Name = "PrivacyPolicyLink";
            this.PrivacyPolicyLink.Size = new System.Drawing.Size(135, 13);
            this.PrivacyPolicyLink.TabIndex = 29;
            this.PrivacyPolicyLink.Text = "Privacy Policy";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanel1.Controls.Add(this.ErrorMessageHeading);
            this.flowLayoutPanel1.Controls.Add(this.ErrorMessage);
            this.flowLayoutPanel1.Controls.Add(this.ErrorDescriptionHeading);
            this.flowLayoutPanel1.Controls.Add(this.ErrorDescription);
            this.flowLayoutPanel1.Controls.Add(this.ContactHeading);
            this.flowLayoutPanel1.Controls.Add(this.ContactTable);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(20, 61);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(349, 159);
            this.flowLayoutPanel1.TabIndex = 31;
            // 
            // ErrorReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackgroundImageLayoutStore = System.Windows.Forms.ImageLayout.Stretch;
            this.BackgroundImageStore = telteZo.Resources.Forms.ErrorReport.Background_SmallLogo;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(424, 259);
            this.ControlBox = false;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.Apologies);
            this.Controls.Add(this.PrivacyPolicyLink);
            this.Controls.Add(this.ButtonPanel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = telteZo.Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ErrorReport";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Activated += new System.EventHandler(this.ErrorReport_Activated);
            ((System.ComponentModel.ISupportInitialize)(this.ErrorDescription.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NameEdit.Properties)).EndInit();
            this.ContactTable.ResumeLayout(false);
            this.ContactTable.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ContactEdit.Properties)).EndInit();
            this.ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ErrorMessage.Properties)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.LabelControl ErrorMessageHeading;
        private DevExpress.XtraEditors.MemoEdit ErrorDescription;
        private DevExpress.XtraEditors.LabelControl ErrorDescriptionHeading;
        private DevExpress.XtraEditors.LabelControl ContactHeading;
        private DevExpress.XtraEditors.LabelControl Apologies;
        private DevExpress.XtraEditors.TextEdit NameEdit;
        private DevExpress.XtraEditors.LabelControl NameLabel;
        private System.Windows.Forms.TableLayoutPanel ContactTable;
        private DevExpress.XtraEditors.SimpleButton CloseButton;
        private DevExpress.XtraEditors.SimpleButton SendButton;
        private System.Windows.Forms.FlowLayoutPanel ButtonPanel;
        private Controls.LinkLabel PrivacyPolicyLink;
        private DevExpress.XtraEditors.TextEdit ContactEdit;
        private DevExpress.XtraEditors.LabelControl ContactLabel;
        private DevExpress.XtraEditors.MemoEdit ErrorMessage;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    }
}
