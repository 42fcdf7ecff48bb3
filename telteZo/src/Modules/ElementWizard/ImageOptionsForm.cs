/*
 * Lays out the image option dialog: a logo and heading, four radio-style check edits in one radio
 * group stacked in a top-down panel, and OK and Cancel buttons in a right-to-left panel. Enter
 * triggers OK and Escape triggers Cancel, and the Shown handler and both click handlers are wired
 * here.
 */
namespace telteZo.Modules.ElementWizard
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using DevExpress.Utils;
  using DevExpress.Utils.Text;
  using DevExpress.XtraEditors;
  using DevExpress.XtraEditors.DXErrorProvider;
  using DevExpress.XtraLayout;
  using DevExpress.XtraLayout.Utils;

  partial class ImageOptionsForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // Components are released only on an explicit dispose, not during finalization.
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
      this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
      this.OkButton = new DevExpress.XtraEditors.SimpleButton();
      this.SelectedPlaceholderRadio = new DevExpress.XtraEditors.CheckEdit();
      this.EmptyPlaceholderRadio = new DevExpress.XtraEditors.CheckEdit();
      this.OptionsPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.SelectedImageRadio = new DevExpress.XtraEditors.CheckEdit();
      this.NewObjectRadio = new DevExpress.XtraEditors.CheckEdit();
      ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
      this.ButtonPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.SelectedPlaceholderRadio.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.EmptyPlaceholderRadio.Properties)).BeginInit();
      this.OptionsPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.SelectedImageRadio.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.NewObjectRadio.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // Logo
      // 
      this.Logo.Image = global::telteZo.Properties.Resources.Logo32;
      this.Logo.Location = new System.Drawing.Point(9, 9);
      this.Logo.Margin = new System.Windows.Forms.Padding(0);
      this.Logo.Name = "Logo";
      this.Logo.Size = new System.Drawing.Size(32, 32);
      this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.Logo.TabIndex = 4;
      this.Logo.TabStop = false;
      // 
      // Heading
      // 
      this.Heading.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.Heading.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
      this.Heading.Appearance.Options.UseFont = true;
      this.Heading.Appearance.Options.UseTextOptions = true;
      this.Heading.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      this.Heading.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
      this.Heading.Location = new System.Drawing.Point(51, 9);
      this.Heading.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
      this.Heading.Name = "Heading";
      this.Heading.Size = new System.Drawing.Size(309, 32);
      this.Heading.TabIndex = 5;
      this.Heading.Text = "How would you like to insert the image?";
      // 
      // ButtonPanel
      // 
      this.ButtonPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
      this.ButtonPanel.Controls.Add(this.CloseButton);
      this.ButtonPanel.Controls.Add(this.OkButton);
      this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
      this.ButtonPanel.Location = new System.Drawing.Point(9, 141);
      this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
      this.ButtonPanel.Name = "ButtonPanel";
      this.ButtonPanel.Size = new System.Drawing.Size(351, 23);
      this.ButtonPanel.TabIndex = 11;
      // 
      // CloseButton
      // 
      this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.CloseButton.Location = new System.Drawing.Point(289, 0);
      this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
      this.CloseButton.Name = "CloseButton";
      this.CloseButton.Size = new System.Drawing.Size(62, 23);
      this.CloseButton.TabIndex = 8;
      this.CloseButton.Text = "&Cancel";
      this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
      // 
      // OkButton
      // 
      this.OkButton.Location = new System.Drawing.Point(179, 0);
      this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
      this.OkButton.Name = "OkButton";
      this.OkButton.Size = new System.Drawing.Size(100, 23);
      this.OkButton.TabIndex = 7;
      this.OkButton.Text = "&OK";
      this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
      // 
      // SelectedPlaceholderRadio
      // 
      this.SelectedPlaceholderRadio.Location = new System.Drawing.Point(0, 22);
      this.SelectedPlaceholderRadio.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
      this.SelectedPlaceholderRadio.Name = "SelectedPlaceholderRadio";
      this.SelectedPlaceholderRadio.Properties.Caption = "Insert in selected placeholder";
      this.SelectedPlaceholderRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
      this.SelectedPlaceholderRadio.Properties.RadioGroupIndex = 0;
      this.SelectedPlaceholderRadio.Size = new System.Drawing.Size(309, 19);
      this.SelectedPlaceholderRadio.TabIndex = 16;
      this.SelectedPlaceholderRadio.TabStop = false;
      // 
      // EmptyPlaceholderRadio
      // 
      this.EmptyPlaceholderRadio.Location = new System.Drawing.Point(0, 44);
      this.EmptyPlaceholderRadio.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
      this.EmptyPlaceholderRadio.Name = "EmptyPlaceholderRadio";
      this.EmptyPlaceholderRadio.Properties.Caption = "Insert in next empty placeholder";
      this.EmptyPlaceholderRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
      this.EmptyPlaceholderRadio.Properties.RadioGroupIndex = 0;
      this.EmptyPlaceholderRadio.Size = new System.Drawing.Size(309, 19);
      this.EmptyPlaceholderRadio.TabIndex = 16;
      this.EmptyPlaceholderRadio.TabStop = false;
      // 
      // OptionsPanel
      // 
      this.OptionsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.OptionsPanel.BackColor = System.Drawing.Color.Transparent;
      this.OptionsPanel.Controls.Add(this.SelectedImageRadio);
      this.OptionsPanel.Controls.Add(this.SelectedPlaceholderRadio);
      this.OptionsPanel.Controls.Add(this.EmptyPlaceholderRadio);
      this.OptionsPanel.Controls.Add(this.NewObjectRadio);
      this.OptionsPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
      this.OptionsPanel.Location = new System.Drawing.Point(51, 44);
      this.OptionsPanel.Name = "OptionsPanel";
      this.OptionsPanel.Size = new System.Drawing.Size(309, 94);
      this.OptionsPanel.TabIndex = 17;
      // 
      // SelectedImageRadio
      // 
      this.SelectedImageRadio.Location = new System.Drawing.Point(0, 0);
      this.SelectedImageRadio.Margin = new System.Windows.Forms.Padding(0);
      this.SelectedImageRadio.Name = "SelectedImageRadio";
      this.SelectedImageRadio.Properties.Caption = "Replace selected image";
      this.SelectedImageRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
      this.SelectedImageRadio.Properties.RadioGroupIndex = 0;
      this.SelectedImageRadio.Size = new System.Drawing.Size(309, 19);
      this.SelectedImageRadio.TabIndex = 16;
      this.SelectedImageRadio.TabStop = false;
      // 
      // NewObjectRadio
      // 
      this.NewObjectRadio.Location = new System.Drawing.Point(0, 66);
      this.NewObjectRadio.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
      this.NewObjectRadio.Name = "NewObjectRadio";
      this.NewObjectRadio.Properties.Caption = "Insert as new object";
      this.NewObjectRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
      this.NewObjectRadio.Properties.RadioGroupIndex = 0;
      this.NewObjectRadio.Size = new System.Drawing.Size(309, 19);
      this.NewObjectRadio.TabIndex = 16;
      this.NewObjectRadio.TabStop = false;
      // 
      // ImageOptionsForm
      // 
      this.AcceptButton = this.OkButton;
      this.Appearance.BackColor = System.Drawing.Color.White;
      this.Appearance.Options.UseBackColor = true;
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.CancelButton = this.CloseButton;
      this.ClientSize = new System.Drawing.Size(372, 177);
      this.Controls.Add(this.ButtonPanel);
      this.Controls.Add(this.Heading);
      this.Controls.Add(this.Logo);
      this.Controls.Add(this.OptionsPanel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Icon = global::telteZo.Properties.Resources.Logo;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ImageOptionsForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Image Options";
      this.Shown += new System.EventHandler(this.ImageOptionsForm_Shown);
      ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
      this.ButtonPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.SelectedPlaceholderRadio.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.EmptyPlaceholderRadio.Properties)).EndInit();
      this.OptionsPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.SelectedImageRadio.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.NewObjectRadio.Properties)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
    private System.Windows.Forms.PictureBox Logo;
    private LabelControl Heading;
    private FlowLayoutPanel ButtonPanel;
    private SimpleButton CloseButton;
    private SimpleButton OkButton;
    /// <summary>
    /// Unlike the other controls, the radio fields are public, so outside code can read or change
    /// them.
    /// </summary>
    public CheckEdit SelectedPlaceholderRadio;
    public CheckEdit EmptyPlaceholderRadio;
    private FlowLayoutPanel OptionsPanel;
    public CheckEdit NewObjectRadio;
    public CheckEdit SelectedImageRadio;
  }
}
