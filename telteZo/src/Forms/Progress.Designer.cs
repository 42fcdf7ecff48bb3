using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace telteZo.Forms
{
    partial class Progress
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
            this.HeadingLabel = new DevExpress.XtraEditors.LabelControl();
            this.InfoLabel = new DevExpress.XtraEditors.LabelControl();
            this.ProgressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // HeadingLabel
            // 
            this.HeadingLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.HeadingLabel.Appearance.Options.UseFont = true;
            this.HeadingLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.HeadingLabel.Location = new System.Drawing.Point(10, 10);
            this.HeadingLabel.Name = "HeadingLabel";
            this.HeadingLabel.Size = new System.Drawing.Size(360, 17);
            this.HeadingLabel.TabIndex = 0;
            this.HeadingLabel.Text = "Heading";
            // 
            // InfoLabel
            // 
            this.InfoLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.InfoLabel.Location = new System.Drawing.Point(10, 35);
            this.InfoLabel.Name = "InfoLabel";
            this.InfoLabel.Size = new System.Drawing.Size(360, 13);
            this.InfoLabel.TabIndex = 1;
            this.InfoLabel.Text = "Info";
            // 
            // ProgressBar
            // 
            this.ProgressBar.Location = new System.Drawing.Point(10, 56);
            this.ProgressBar.Maximum = 100;
            this.ProgressBar.Name = "ProgressBar";
            this.ProgressBar.Size = new System.Drawing.Size(360, 18);
            this.ProgressBar.TabIndex = 2;
            // 
            // Progress
            // 
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(380, 84);
            this.ControlBox = false;
            this.Controls.Add(this.HeadingLabel);
            this.Controls.Add(this.InfoLabel);
            this.Controls.Add(this.ProgressBar);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Progress";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Progress";
            this.TopMost = true;
            this.ResumeLayout(false);

        }

        #endregion

        private LabelControl HeadingLabel;
        private LabelControl InfoLabel;
        private ProgressBar ProgressBar;
    }
}
