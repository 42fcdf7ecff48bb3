using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace telteZo.Styles
{
    partial class InvalidMasterForm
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
            this.Logo = new System.Windows.Forms.PictureBox();
            this.Heading = new DevExpress.XtraEditors.LabelControl();
            this.InfoLabel = new DevExpress.XtraEditors.LabelControl();
            this.TemplateLabel = new DevExpress.XtraEditors.LabelControl();
            this.TemplateEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.NoSaveButton = new DevExpress.XtraEditors.SimpleButton();
            this.KeepSavingButton = new DevExpress.XtraEditors.SimpleButton();
            this.FixNowButton = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TemplateEdit.Properties)).BeginInit();
            this.ButtonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // Logo
            // 
            this.Logo.Location = new System.Drawing.Point(378, 10);
            this.Logo.Margin = new System.Windows.Forms.Padding(0);
            this.Logo.Name = "Logo";
            this.Logo.Size = new System.Drawing.Size(32, 32);
            this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Logo.TabIndex = 0;
            this.Logo.TabStop = false;
            // 
            // Heading
            // 
            this.Heading.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.Heading.Appearance.Options.UseFont = true;
            this.Heading.Location = new System.Drawing.Point(10, 10);
            this.Heading.Name = "Heading";
            this.Heading.Size = new System.Drawing.Size(120, 21);
            this.Heading.TabIndex = 1;
            this.Heading.Text = "Heading";
            // 
            // InfoLabel
            // 
            this.InfoLabel.Appearance.Options.UseTextOptions = true;
            this.InfoLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.InfoLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.InfoLabel.Location = new System.Drawing.Point(10, 52);
            this.InfoLabel.Name = "InfoLabel";
            this.InfoLabel.Size = new System.Drawing.Size(400, 13);
            this.InfoLabel.TabIndex = 2;
            this.InfoLabel.Text = "Info";
            // 
            // TemplateLabel
            // 
            this.TemplateLabel.Location = new System.Drawing.Point(10, 100);
            this.TemplateLabel.Name = "TemplateLabel";
            this.TemplateLabel.Size = new System.Drawing.Size(44, 13);
            this.TemplateLabel.TabIndex = 3;
            this.TemplateLabel.Text = "Template";
            // 
            // TemplateEdit
            // 
            this.TemplateEdit.Location = new System.Drawing.Point(110, 97);
            this.TemplateEdit.Name = "TemplateEdit";
            this.TemplateEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.TemplateEdit.Size = new System.Drawing.Size(300, 20);
            this.TemplateEdit.TabIndex = 4;
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.Controls.Add(this.NoSaveButton);
            this.ButtonPanel.Controls.Add(this.KeepSavingButton);
            this.ButtonPanel.Controls.Add(this.FixNowButton);
            this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.ButtonPanel.Location = new System.Drawing.Point(10, 135);
            this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(400, 23);
            this.ButtonPanel.TabIndex = 5;
            // 
            // NoSaveButton
            // 
            this.NoSaveButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.NoSaveButton.Name = "NoSaveButton";
            this.NoSaveButton.Size = new System.Drawing.Size(86, 23);
            this.NoSaveButton.TabIndex = 8;
            this.NoSaveButton.Text = "NoSave";
            this.NoSaveButton.Click += new System.EventHandler(this.NoSaveButton_Click);
            // 
            // KeepSavingButton
            // 
            this.KeepSavingButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.KeepSavingButton.Name = "KeepSavingButton";
            this.KeepSavingButton.Size = new System.Drawing.Size(86, 23);
            this.KeepSavingButton.TabIndex = 7;
            this.KeepSavingButton.Text = "KeepSaving";
            this.KeepSavingButton.Click += new System.EventHandler(this.KeepSavingButton_Click);
            // 
            // FixNowButton
            // 
            this.FixNowButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.FixNowButton.Name = "FixNowButton";
            this.FixNowButton.Size = new System.Drawing.Size(86, 23);
            this.FixNowButton.TabIndex = 6;
            this.FixNowButton.Text = "FixNow";
            this.FixNowButton.Click += new System.EventHandler(this.FixNowButton_Click);
            // 
            // InvalidMasterForm
            // 
            this.AcceptButton = this.FixNowButton;
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.NoSaveButton;
            this.ClientSize = new System.Drawing.Size(420, 168);
            this.Controls.Add(this.Logo);
            this.Controls.Add(this.Heading);
            this.Controls.Add(this.InfoLabel);
            this.Controls.Add(this.TemplateLabel);
            this.Controls.Add(this.TemplateEdit);
            this.Controls.Add(this.ButtonPanel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = global::telteZo.Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InvalidMasterForm";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "InvalidMasterForm";
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TemplateEdit.Properties)).EndInit();
            this.ButtonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private PictureBox Logo;
        private LabelControl Heading;
        private LabelControl InfoLabel;
        private LabelControl TemplateLabel;
        private ComboBoxEdit TemplateEdit;
        private FlowLayoutPanel ButtonPanel;
        private SimpleButton NoSaveButton;
        private SimpleButton KeepSavingButton;
        private SimpleButton FixNowButton;
    }
}
