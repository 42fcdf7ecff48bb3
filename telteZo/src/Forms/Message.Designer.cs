using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace telteZo.Forms
{
    partial class Message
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
            this.IconBox = new System.Windows.Forms.PictureBox();
            this.TextLabel = new DevExpress.XtraEditors.LabelControl();
            this.CheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.OkButton = new DevExpress.XtraEditors.SimpleButton();
            this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
            this.YesButton = new DevExpress.XtraEditors.SimpleButton();
            this.NoButton = new DevExpress.XtraEditors.SimpleButton();
            this.AbortButton = new DevExpress.XtraEditors.SimpleButton();
            this.RetryButton = new DevExpress.XtraEditors.SimpleButton();
            this.IgnoreButton = new DevExpress.XtraEditors.SimpleButton();
            this.CopyButton = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.IconBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CheckEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // IconBox
            // 
            this.IconBox.Location = new System.Drawing.Point(10, 10);
            this.IconBox.Name = "IconBox";
            this.IconBox.Size = new System.Drawing.Size(32, 32);
            this.IconBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.IconBox.TabIndex = 0;
            this.IconBox.TabStop = false;
            // 
            // TextLabel
            // 
            this.TextLabel.Appearance.Options.UseTextOptions = true;
            this.TextLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.TextLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.TextLabel.Location = new System.Drawing.Point(52, 10);
            this.TextLabel.Name = "TextLabel";
            this.TextLabel.Size = new System.Drawing.Size(320, 13);
            this.TextLabel.TabIndex = 1;
            this.TextLabel.Text = "Text";
            // 
            // CheckEdit
            // 
            this.CheckEdit.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.CheckEdit.Location = new System.Drawing.Point(10, 96);
            this.CheckEdit.Name = "CheckEdit";
            this.CheckEdit.Size = new System.Drawing.Size(362, 19);
            this.CheckEdit.TabIndex = 2;
            this.CheckEdit.Text = "Check";
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.AutoSize = true;
            this.ButtonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.ButtonPanel.Location = new System.Drawing.Point(10, 115);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.ButtonPanel.Size = new System.Drawing.Size(362, 28);
            this.ButtonPanel.TabIndex = 3;
            // 
            // OkButton
            // 
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(86, 23);
            this.OkButton.Text = "&OK";
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(86, 23);
            this.CloseButton.Text = "&Cancel";
            // 
            // YesButton
            // 
            this.YesButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.YesButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.YesButton.Name = "YesButton";
            this.YesButton.Size = new System.Drawing.Size(86, 23);
            this.YesButton.Text = "&Yes";
            // 
            // NoButton
            // 
            this.NoButton.DialogResult = System.Windows.Forms.DialogResult.No;
            this.NoButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.NoButton.Name = "NoButton";
            this.NoButton.Size = new System.Drawing.Size(86, 23);
            this.NoButton.Text = "&No";
            // 
            // AbortButton
            // 
            this.AbortButton.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.AbortButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.AbortButton.Name = "AbortButton";
            this.AbortButton.Size = new System.Drawing.Size(86, 23);
            this.AbortButton.Text = "&Abort";
            // 
            // RetryButton
            // 
            this.RetryButton.DialogResult = System.Windows.Forms.DialogResult.Retry;
            this.RetryButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.RetryButton.Name = "RetryButton";
            this.RetryButton.Size = new System.Drawing.Size(86, 23);
            this.RetryButton.Text = "&Retry";
            // 
            // IgnoreButton
            // 
            this.IgnoreButton.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            this.IgnoreButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.IgnoreButton.Name = "IgnoreButton";
            this.IgnoreButton.Size = new System.Drawing.Size(86, 23);
            this.IgnoreButton.Text = "&Ignore";
            // 
            // CopyButton
            // 
            this.CopyButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CopyButton.Name = "CopyButton";
            this.CopyButton.Size = new System.Drawing.Size(86, 23);
            this.CopyButton.Text = "Copy";
            this.CopyButton.Click += new System.EventHandler(this.CopyButton_Click);
            // 
            // Message
            // 
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(382, 153);
            this.Controls.Add(this.TextLabel);
            this.Controls.Add(this.IconBox);
            this.Controls.Add(this.CheckEdit);
            this.Controls.Add(this.ButtonPanel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Message";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Message";
            ((System.ComponentModel.ISupportInitialize)(this.IconBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CheckEdit.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private PictureBox IconBox;
        private LabelControl TextLabel;
        private CheckEdit CheckEdit;
        private FlowLayoutPanel ButtonPanel;
        private SimpleButton OkButton;
        private SimpleButton CloseButton;
        private SimpleButton YesButton;
        private SimpleButton NoButton;
        private SimpleButton AbortButton;
        private SimpleButton RetryButton;
        private SimpleButton IgnoreButton;
        private SimpleButton CopyButton;
    }
}
