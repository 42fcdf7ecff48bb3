namespace telteZo.Modules.ColorTools
{
    partial class ColorPalette
    {
        private System.ComponentModel.IContainer components;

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
            this.GroupsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.TypeIcon = new System.Windows.Forms.PictureBox();
            this.Logo = new System.Windows.Forms.PictureBox();
            this.NoColorButton = new telteZo.Controls.ColorPaletteNoColorButton();
            ((System.ComponentModel.ISupportInitialize)(this.TypeIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
            this.SuspendLayout();
            // 
            // GroupsPanel
            // 
            this.GroupsPanel.AutoSize = true;
            this.GroupsPanel.Location = new System.Drawing.Point(10, 32);
            this.GroupsPanel.MaximumSize = new System.Drawing.Size(200, 0);
            this.GroupsPanel.Name = "GroupsPanel";
            this.GroupsPanel.Size = new System.Drawing.Size(170, 0);
            this.GroupsPanel.TabIndex = 0;
            // 
            // TypeIcon
            // 
            this.TypeIcon.Location = new System.Drawing.Point(10, 10);
            this.TypeIcon.Margin = new System.Windows.Forms.Padding(0);
            this.TypeIcon.Name = "TypeIcon";
            this.TypeIcon.Size = new System.Drawing.Size(16, 16);
            this.TypeIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.TypeIcon.TabIndex = 1;
            this.TypeIcon.TabStop = false;
            // 
            // Logo
            // 
            this.Logo.Image = telteZo.Properties.Resources.Logo16;
            this.Logo.Location = new System.Drawing.Point(181, 10);
            this.Logo.Name = "Logo";
            this.Logo.Size = new System.Drawing.Size(16, 16);
            this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Logo.TabIndex = 7;
            this.Logo.TabStop = false;
            // 
            // NoColorButton
            // 
            this.NoColorButton.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.NoColorButton.Location = new System.Drawing.Point(29, 10);
            this.NoColorButton.Name = "NoColorButton";
            this.NoColorButton.Size = new System.Drawing.Size(149, 16);
            this.NoColorButton.TabIndex = 8;
            this.NoColorButton.Text = "No Color";
            this.NoColorButton.Click += new System.EventHandler(this.NoColorButton_Click);
            // 
            // ColorPalette
            // 
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(207, 197);
            this.Controls.Add(this.NoColorButton);
            this.Controls.Add(this.Logo);
            this.Controls.Add(this.TypeIcon);
            this.Controls.Add(this.GroupsPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = telteZo.Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ColorPalette";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Color Palette";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ColorPalette_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.TypeIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.FlowLayoutPanel GroupsPanel;
        private System.Windows.Forms.PictureBox TypeIcon;
        private System.Windows.Forms.PictureBox Logo;
        private telteZo.Controls.ColorPaletteNoColorButton NoColorButton;
    }
}
