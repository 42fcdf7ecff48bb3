namespace telteZo.Modules.AIWizard
{
    partial class EditPromptForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.ListEntryTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.ListEntryLabel = new DevExpress.XtraEditors.LabelControl();
            this.PromptTextLabel = new DevExpress.XtraEditors.LabelControl();
            this.HeadingLabel = new DevExpress.XtraEditors.LabelControl();
            this.Logo = new System.Windows.Forms.PictureBox();
            this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.OKButton = new DevExpress.XtraEditors.SimpleButton();
            this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.PromptTextEdit = new DevExpress.XtraEditors.MemoEdit();
            ((System.ComponentModel.ISupportInitialize)(this.ListEntryTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
            this.ButtonPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PromptTextEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // ListEntryTextEdit
            // 
            this.ListEntryTextEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ListEntryTextEdit.Location = new System.Drawing.Point(44, 0);
            this.ListEntryTextEdit.Margin = new System.Windows.Forms.Padding(0, 0, 0, 6);
            this.ListEntryTextEdit.Name = "ListEntryTextEdit";
            this.ListEntryTextEdit.Properties.NullValuePrompt = "Enter name of custom prompt to appear in the tree list.";
            this.ListEntryTextEdit.Properties.NullValuePromptShowForEmptyValue = true;
            this.ListEntryTextEdit.Size = new System.Drawing.Size(409, 20);
            this.ListEntryTextEdit.TabIndex = 0;
            this.ListEntryTextEdit.EditValueChanged += new System.EventHandler(this.ListEntryTextEdit_EditValueChanged);
            // 
            // ListEntryLabel
            // 
            this.ListEntryLabel.Location = new System.Drawing.Point(0, 3);
            this.ListEntryLabel.Margin = new System.Windows.Forms.Padding(0, 3, 10, 0);
            this.ListEntryLabel.Name = "ListEntryLabel";
            this.ListEntryLabel.Size = new System.Drawing.Size(27, 13);
            this.ListEntryLabel.TabIndex = 6;
            this.ListEntryLabel.Text = "Name";
            // 
            // PromptTextLabel
            // 
            this.PromptTextLabel.Location = new System.Drawing.Point(0, 29);
            this.PromptTextLabel.Margin = new System.Windows.Forms.Padding(0, 3, 10, 0);
            this.PromptTextLabel.Name = "PromptTextLabel";
            this.PromptTextLabel.Size = new System.Drawing.Size(34, 13);
            this.PromptTextLabel.TabIndex = 7;
            this.PromptTextLabel.Text = "Prompt";
            // 
            // HeadingLabel
            // 
            this.HeadingLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.HeadingLabel.Appearance.Options.UseFont = true;
            this.HeadingLabel.Appearance.Options.UseTextOptions = true;
            this.HeadingLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.HeadingLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.HeadingLabel.Location = new System.Drawing.Point(52, 10);
            this.HeadingLabel.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.HeadingLabel.Name = "HeadingLabel";
            this.HeadingLabel.Size = new System.Drawing.Size(456, 32);
            this.HeadingLabel.TabIndex = 13;
            this.HeadingLabel.Text = "Please complete the information for the new custom prompt:";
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
            // ButtonPanel
            // 
            this.ButtonPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonPanel.AutoSize = true;
            this.ButtonPanel.Controls.Add(this.OKButton);
            this.ButtonPanel.Controls.Add(this.CloseButton);
            this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.ButtonPanel.Location = new System.Drawing.Point(52, 135);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(453, 23);
            this.ButtonPanel.TabIndex = 14;
            // 
            // OKButton
            // 
            this.OKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKButton.Location = new System.Drawing.Point(378, 0);
            this.OKButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 2;
            this.OKButton.Text = "OK";
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(293, 0);
            this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(75, 23);
            this.CloseButton.TabIndex = 3;
            this.CloseButton.Text = "Cancel";
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.ListEntryTextEdit, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.PromptTextLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.ListEntryLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.PromptTextEdit, 1, 1);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(52, 48);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(453, 75);
            this.tableLayoutPanel1.TabIndex = 12;
            // 
            // PromptTextEdit
            // 
            this.PromptTextEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PromptTextEdit.EditValue = "";
            this.PromptTextEdit.Location = new System.Drawing.Point(44, 26);
            this.PromptTextEdit.Margin = new System.Windows.Forms.Padding(0);
            this.PromptTextEdit.Name = "PromptTextEdit";
            this.PromptTextEdit.Size = new System.Drawing.Size(409, 43);
            this.PromptTextEdit.TabIndex = 1;
            // 
            // EditPromptForm
            // 
            this.AcceptButton = this.OKButton;
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(523, 176);
            this.Controls.Add(this.ButtonPanel);
            this.Controls.Add(this.HeadingLabel);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.Logo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = global::telteZo.Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditPromptForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Custom Prompt";
            this.Load += new System.EventHandler(this.EditCustomPromptForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ListEntryTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
            this.ButtonPanel.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PromptTextEdit.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.TextEdit ListEntryTextEdit;
        private DevExpress.XtraEditors.LabelControl ListEntryLabel;
        private DevExpress.XtraEditors.LabelControl PromptTextLabel;
        private DevExpress.XtraEditors.LabelControl HeadingLabel;
        private System.Windows.Forms.PictureBox Logo;
        private System.Windows.Forms.FlowLayoutPanel ButtonPanel;
        private DevExpress.XtraEditors.SimpleButton CloseButton;
        private DevExpress.XtraEditors.SimpleButton OKButton;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraEditors.MemoEdit PromptTextEdit;
    }
}
