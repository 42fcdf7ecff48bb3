namespace telteZo.Modules.TimelineWizard
{
    partial class StyleSelector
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
            this.OldStyleCheck = new DevExpress.XtraEditors.CheckEdit();
            this.NewStyleCheck = new DevExpress.XtraEditors.CheckEdit();
            this.Heading = new DevExpress.XtraEditors.LabelControl();
            this.ApplyButton = new DevExpress.XtraEditors.SimpleButton();
            this.Logo = new telteZo.Modules.SmartElements.Controls.LogoPictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.OldStyleCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NewStyleCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
            this.SuspendLayout();
            // 
            // OldStyleCheck
            // 
            this.OldStyleCheck.Location = new System.Drawing.Point(5, 42);
            this.OldStyleCheck.Margin = new System.Windows.Forms.Padding(0);
            this.OldStyleCheck.Name = "OldStyleCheck";
            this.OldStyleCheck.Properties.AllowFocused = false;
            this.OldStyleCheck.Properties.Caption = "Old Style (Current)";
            this.OldStyleCheck.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.OldStyleCheck.Properties.RadioGroupIndex = 1;
            this.OldStyleCheck.Size = new System.Drawing.Size(171, 19);
            this.OldStyleCheck.TabIndex = 22;
            this.OldStyleCheck.TabStop = false;
            // 
            // NewStyleCheck
            // 
            this.NewStyleCheck.EditValue = true;
            this.NewStyleCheck.Location = new System.Drawing.Point(5, 23);
            this.NewStyleCheck.Margin = new System.Windows.Forms.Padding(0);
            this.NewStyleCheck.Name = "NewStyleCheck";
            this.NewStyleCheck.Properties.AllowFocused = false;
            this.NewStyleCheck.Properties.Caption = "New Style";
            this.NewStyleCheck.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.NewStyleCheck.Properties.RadioGroupIndex = 1;
            this.NewStyleCheck.Size = new System.Drawing.Size(171, 19);
            this.NewStyleCheck.TabIndex = 21;
            // 
            // Heading
            // 
            this.Heading.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Heading.Appearance.Options.UseFont = true;
            this.Heading.Appearance.Options.UseTextOptions = true;
            this.Heading.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.Heading.Location = new System.Drawing.Point(7, 7);
            this.Heading.Name = "Heading";
            this.Heading.Size = new System.Drawing.Size(169, 13);
            this.Heading.TabIndex = 23;
            this.Heading.Text = "Please select a Project Plan style:";
            // 
            // ApplyButton
            // 
            this.ApplyButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ApplyButton.Location = new System.Drawing.Point(7, 64);
            this.ApplyButton.Name = "ApplyButton";
            this.ApplyButton.Size = new System.Drawing.Size(208, 23);
            this.ApplyButton.TabIndex = 25;
            this.ApplyButton.Text = "Apply";
            this.ApplyButton.Click += new System.EventHandler(this.ApplyButton_Click);
            // 
            // Logo
            // 
            this.Logo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Logo.Image = global::telteZo.Properties.Resources.Logo16;
            this.Logo.Location = new System.Drawing.Point(194, 9);
            this.Logo.Margin = new System.Windows.Forms.Padding(1, 5, 5, 5);
            this.Logo.Name = "Logo";
            this.Logo.Size = new System.Drawing.Size(20, 20);
            this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Logo.TabIndex = 26;
            this.Logo.TabStop = false;
            this.Logo.Click += new System.EventHandler(this.Logo_Click);
            // 
            // StyleSelector
            // 
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(223, 94);
            this.Controls.Add(this.Logo);
            this.Controls.Add(this.ApplyButton);
            this.Controls.Add(this.OldStyleCheck);
            this.Controls.Add(this.NewStyleCheck);
            this.Controls.Add(this.Heading);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "StyleSelector";
            this.Padding = new System.Windows.Forms.Padding(4);
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.OldStyleCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NewStyleCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.CheckEdit OldStyleCheck;
        private DevExpress.XtraEditors.CheckEdit NewStyleCheck;
        private DevExpress.XtraEditors.LabelControl Heading;
        private DevExpress.XtraEditors.SimpleButton ApplyButton;
        private telteZo.Modules.SmartElements.Controls.LogoPictureBox Logo;
    }
}
