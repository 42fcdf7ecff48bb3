using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Properties;
using telteZo.Resources;
using telteZo.Resources.Forms;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace telteZo.Forms
{
  partial class OfflineActivation
  {
    private IContainer components = null;
    private FlowLayoutPanel ButtonPanel;
    private SimpleButton CloseButton;
    private SimpleButton ActivateButton;
    public LabelControl Heading;
    public LabelControl Info;
    private PictureBox Step1Image;
    private PictureBox Step2Image;
    private SimpleButton InstructionsButton;
    private TextEdit Step2Edit;
    private CheckEdit InstructionsRadio;
    private CheckEdit QRRadio;
    private TableLayoutPanel tableLayoutPanel1;
    private LabelControl InstructionsLabel;
    private SimpleButton QRButton;
    private LabelControl QRLabel;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.Heading = new LabelControl();
      this.Step2Image = new PictureBox();
      this.Step1Image = new PictureBox();
      this.ButtonPanel = new FlowLayoutPanel();
      this.CloseButton = new SimpleButton();
      this.ActivateButton = new SimpleButton();
      this.Info = new LabelControl();
      this.Step2Edit = new TextEdit();
      this.InstructionsRadio = new CheckEdit();
      this.QRRadio = new CheckEdit();
      this.InstructionsButton = new SimpleButton();
      this.tableLayoutPanel1 = new TableLayoutPanel();
      this.InstructionsLabel = new LabelControl();
      this.QRButton = new SimpleButton();
      this.QRLabel = new LabelControl();
      ((ISupportInitialize)(this.Step2Image)).BeginInit();
      ((ISupportInitialize)(this.Step1Image)).BeginInit();
      this.ButtonPanel.SuspendLayout();
      ((ISupportInitialize)(this.Step2Edit.Properties)).BeginInit();
      ((ISupportInitialize)(this.InstructionsRadio.Properties)).BeginInit();
      ((ISupportInitialize)(this.QRRadio.Properties)).BeginInit();
      tableLayoutPanel1.SuspendLayout();
      SuspendLayout();
      // 
      // Heading
      // 
      this.Heading.Appearance.BackColor = Color.Transparent;
      this.Heading.Appearance.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold);
      this.Heading.Appearance.Options.UseBackColor = true;
      this.Heading.Appearance.Options.UseFont = true;
      this.Heading.Appearance.Options.UseTextOptions = true;
      this.Heading.Appearance.TextOptions.VAlignment = VertAlignment.Center;
      this.Heading.AutoSizeMode = LabelAutoSizeMode.None;
      this.Heading.Location = new Point(61, 19);
      this.Heading.Margin = new Padding(10, 10, 0, 2);
      this.Heading.Name = "Heading";
      this.Heading.Size = new Size(304, 18);
      this.Heading.TabIndex = 17;
      this.Heading.Text = "No Connection - Manual Activation";
      // 
      // Step2Image
      // 
      this.Step2Image.Image = Resources.Forms.OfflineActivation.Numbering_2;
      this.Step2Image.Location = new Point(36, 185);
      this.Step2Image.Name = "Step2Image";
      this.Step2Image.Size = new Size(16, 16);
      this.Step2Image.SizeMode = PictureBoxSizeMode.StretchImage;
      this.Step2Image.TabIndex = 34;
      this.Step2Image.TabStop = false;
      // 
      // Step1Image
      // 
      this.Step1Image.Image = Resources.Forms.OfflineActivation.Numbering_1;
      this.Step1Image.Location = new Point(36, 84);
      this.Step1Image.Name = "Step1Image";
      this.Step1Image.Size = new Size(16, 16);
      this.Step1Image.SizeMode = PictureBoxSizeMode.StretchImage;
      this.Step1Image.TabIndex = 33;
      this.Step1Image.TabStop = false;
      // 
      // ButtonPanel
      // 
      this.ButtonPanel.BackColor = Color.Transparent;
      this.ButtonPanel.Controls.Add(this.CloseButton);
      this.ButtonPanel.Controls.Add(this.ActivateButton);
      this.ButtonPanel.FlowDirection = FlowDirection.RightToLeft;
      this.ButtonPanel.Location = new Point(20, 223);
      this.ButtonPanel.Name = "ButtonPanel";
      this.ButtonPanel.Size = new Size(345, 23);
      this.ButtonPanel.TabIndex = 7;
      // 
      // CloseButton
      // 
      this.CloseButton.DialogResult = DialogResult.Cancel;
      this.CloseButton.Location = new Point(283, 0);
      this.CloseButton.Margin = new Padding(10, 0, 0, 0);
      this.CloseButton.Name = "CloseButton";
      this.CloseButton.Size = new Size(62, 23);
      this.CloseButton.TabIndex = 10;
      this.CloseButton.Text = "Close ";
      this.CloseButton.Click += new EventHandler(this.CloseButton_Click);
      // 
      // ActivateButton
      // 
      this.ActivateButton.Location = new Point(173, 0);
      this.ActivateButton.Margin = new Padding(10, 0, 0, 0);
      this.ActivateButton.Name = "ActivateButton";
      this.ActivateButton.Size = new Size(100, 23);
      this.ActivateButton.TabIndex = 9;
      this.ActivateButton.Text = "Activate";
      this.ActivateButton.Click += new EventHandler(this.ActivateButton_Click);
      // 
      // Info
      // 
      this.Info.Appearance.BackColor = Color.Transparent;
      this.Info.Appearance.Options.UseBackColor = true;
      this.Info.Appearance.Options.UseTextOptions = true;
      this.Info.Appearance.TextOptions.VAlignment = VertAlignment.Top;
      this.Info.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
      this.Info.AutoSizeMode = LabelAutoSizeMode.None;
      this.Info.Location = new Point(61, 37);
      this.Info.Margin = new Padding(0, 10, 10, 2);
      this.Info.Name = "Info";
      this.Info.Size = new Size(304, 42);
      this.Info.TabIndex = 31;
      this.Info.Text = "Please connect to the internet before activating TellaNix - or follow" +
    " the procedure below:";
      // 
      // Step2Edit
      // 
      this.Step2Edit.Location = new Point(61, 183);
      this.Step2Edit.Margin = new Padding(0, 10, 0, 0);
      this.Step2Edit.Name = "Step2Edit";
      this.Step2Edit.Properties.NullValuePromptShowForEmptyValue = true;
      this.Step2Edit.Size = new Size(304, 20);
      this.Step2Edit.TabIndex = 43;
      // 
      // InstructionsRadio
      // 
      this.InstructionsRadio.Anchor = AnchorStyles.Left;
      this.InstructionsRadio.EditValue = true;
      this.InstructionsRadio.Location = new Point(0, 9);
      this.InstructionsRadio.Margin = new Padding(0);
      this.InstructionsRadio.Name = "InstructionsRadio";
      this.InstructionsRadio.Properties.AllowFocused = false;
      this.InstructionsRadio.Properties.Appearance.Options.UseTextOptions = true;
      this.InstructionsRadio.Properties.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
      this.InstructionsRadio.Properties.Caption = "";
      this.InstructionsRadio.Properties.CheckBoxOptions.Style = CheckBoxStyle.SvgRadio1;
      this.InstructionsRadio.Properties.RadioGroupIndex = 0;
      this.InstructionsRadio.Size = new Size(19, 19);
      this.InstructionsRadio.TabIndex = 44;
      this.InstructionsRadio.CheckedChanged += new EventHandler(Radio_CheckedChanged);
      // 
      // QRRadio
      // 
      this.QRRadio.Anchor = AnchorStyles.Left;
      this.QRRadio.Location = new Point(0, 66);
      this.QRRadio.Margin = new Padding(0);
      this.QRRadio.Name = "QRRadio";
      this.QRRadio.Properties.AllowFocused = false;
      this.QRRadio.Properties.Appearance.Options.UseTextOptions = true;
      this.QRRadio.Properties.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
      this.QRRadio.Properties.Caption = "";
      this.QRRadio.Properties.CheckBoxOptions.Style = CheckBoxStyle.SvgRadio1;
      this.QRRadio.Properties.RadioGroupIndex = 0;
      this.QRRadio.Size = new Size(19, 19);
      this.QRRadio.TabIndex = 44;
      this.QRRadio.TabStop = false;
      // 
      // InstructionsButton
      // 
      this.InstructionsButton.Location = new Point(24, 38);
      this.InstructionsButton.Margin = new Padding(0, 0, 0, 6);
      this.InstructionsButton.Name = "InstructionsButton";
      this.InstructionsButton.Size = new Size(138, 19);
      this.InstructionsButton.TabIndex = 40;
      this.InstructionsButton.Text = "&Save Instructions";
      this.InstructionsButton.Click += new EventHandler(this.InstructionsButton_Click);
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.BackColor = Color.Transparent;
      this.tableLayoutPanel1.ColumnCount = 2;
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 280F));
      this.tableLayoutPanel1.Controls.Add(this.QRRadio, 0, 2);
      this.tableLayoutPanel1.Controls.Add(this.InstructionsButton, 1, 1);
      this.tableLayoutPanel1.Controls.Add(this.InstructionsRadio, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.InstructionsLabel, 1, 0);
      this.tableLayoutPanel1.Controls.Add(this.QRButton, 1, 3);
      this.tableLayoutPanel1.Controls.Add(this.QRLabel, 1, 2);
      this.tableLayoutPanel1.Location = new Point(61, 75);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 4;
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
      this.tableLayoutPanel1.Size = new Size(304, 104);
      this.tableLayoutPanel1.TabIndex = 46;
      // 
      // InstructionsLabel
      // 
      this.InstructionsLabel.Appearance.Options.UseTextOptions = true;
      this.InstructionsLabel.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
      this.InstructionsLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
      this.InstructionsLabel.Location = new Point(24, 6);
      this.InstructionsLabel.Margin = new Padding(0, 6, 0, 6);
      this.InstructionsLabel.Name = "InstructionsLabel";
      this.InstructionsLabel.Size = new Size(280, 26);
      this.InstructionsLabel.TabIndex = 45;
      this.InstructionsLabel.Text = "Transfer the activation instructions to a computer with internet connection and " +
    "follow the instructions carefully";
      // 
      // QRButton
      // 
      this.QRButton.Location = new Point(24, 88);
      this.QRButton.Margin = new Padding(0);
      this.QRButton.Name = "QRButton";
      this.QRButton.Size = new Size(138, 19);
      this.QRButton.TabIndex = 40;
      this.QRButton.Text = "Scan &QR Code";
      this.QRButton.Visible = false;
      this.QRButton.Click += new EventHandler(this.QRButton_Click);
      // 
      // QRLabel
      // 
      this.QRLabel.Appearance.Options.UseTextOptions = true;
      this.QRLabel.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
      this.QRLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
      this.QRLabel.Location = new Point(24, 69);
      this.QRLabel.Margin = new Padding(0, 6, 0, 6);
      this.QRLabel.Name = "QRLabel";
      this.QRLabel.Size = new Size(280, 13);
      this.QRLabel.TabIndex = 45;
      this.QRLabel.Text = "Scan a QR code with your smartphone";
      // 
      // OfflineActivation
      // 
      this.AcceptButton = this.ActivateButton;
      this.AutoScaleDimensions = new SizeF(96F, 96F);
      this.AutoScaleMode = AutoScaleMode.Dpi;
      this.BackgroundImageLayoutStore = ImageLayout.Stretch;
      this.BackgroundImageStore = Resources.Forms.Activation.Background_SmallLogo;
      this.CancelButton = this.CloseButton;
      this.ClientSize = new Size(424, 259);
      this.ControlBox = false;
      this.Controls.Add(tableLayoutPanel1);
      this.Controls.Add(Step2Edit);
      this.Controls.Add(ButtonPanel);
      this.Controls.Add(Step2Image);
      this.Controls.Add(Info);
      this.Controls.Add(Step1Image);
      this.Controls.Add(Heading);
      this.DoubleBuffered = true;
      this.FormBorderStyle = FormBorderStyle.None;
      this.Icon = Properties.Resources.Logo;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "OfflineActivation";
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.Manual;
      ((ISupportInitialize)(this.Step2Image)).EndInit();
      ((ISupportInitialize)(this.Step1Image)).EndInit();
      this.ButtonPanel.ResumeLayout(false);
      ((ISupportInitialize)(this.Step2Edit.Properties)).EndInit();
      ((ISupportInitialize)(this.InstructionsRadio.Properties)).EndInit();
      ((ISupportInitialize)(this.QRRadio.Properties)).EndInit();
      tableLayoutPanel1.ResumeLayout(false);
      tableLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}
