using System;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace telteZo.Modules.WaterfallWizard
{
  partial class WaterfallSetTextForm : XtraForm
  {
    /// <summary>
    /// Variable nécessaire au concepteur.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Nettoyage des ressources utilisées.
    /// </summary>
    /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Code généré par le Concepteur Windows Form

    /// <summary>
    /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
    /// le contenu de cette méthode avec l'éditeur de code.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WaterfallSetTextForm));
      this.Bold = new DevExpress.XtraEditors.CheckButton();
      this.Italic = new DevExpress.XtraEditors.CheckButton();
      this.Underline = new DevExpress.XtraEditors.CheckButton();
      this.Superscript = new DevExpress.XtraEditors.CheckButton();
      this.Subscript = new DevExpress.XtraEditors.CheckButton();
      this.TextEditPanel = new DevExpress.XtraEditors.PanelControl();
      this.FontEdit = new DevExpress.XtraEditors.ComboBoxEdit();
      this.PlusEdit = new DevExpress.XtraEditors.ComboBoxEdit();
      this.FlowLayoutPanel = new DevExpress.XtraEditors.PanelControl();
      this.TextEdit = new telteZo.Controls.RichTextBoxEx();
      ((System.ComponentModel.ISupportInitialize)(this.TextEditPanel)).BeginInit();
      this.TextEditPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.FontEdit.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.PlusEdit.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.FlowLayoutPanel)).BeginInit();
      this.FlowLayoutPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // Bold
      // 
      this.Bold.AllowFocus = false;
      this.Bold.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
      this.Bold.Appearance.Options.UseFont = true;
      this.Bold.Location = new System.Drawing.Point(0, 3);
      this.Bold.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
      this.Bold.Name = "Bold";
      this.Bold.Size = new System.Drawing.Size(20, 20);
      this.Bold.TabIndex = 2;
      this.Bold.Text = "B";
      this.Bold.Click += new System.EventHandler(this.Bold_Click);
      // 
      // Italic
      // 
      this.Italic.AllowFocus = false;
      this.Italic.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Italic);
      this.Italic.Appearance.Options.UseFont = true;
      this.Italic.Location = new System.Drawing.Point(22, 3);
      this.Italic.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
      this.Italic.Name = "Italic";
      this.Italic.Size = new System.Drawing.Size(20, 20);
      this.Italic.TabIndex = 3;
      this.Italic.Text = "I";
      this.Italic.Click += new System.EventHandler(this.Italic_Click);
      // 
      // Underline
      // 
      this.Underline.AllowFocus = false;
      this.Underline.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Underline);
      this.Underline.Appearance.Options.UseFont = true;
      this.Underline.Location = new System.Drawing.Point(44, 3);
      this.Underline.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
      this.Underline.Name = "Underline";
      this.Underline.Size = new System.Drawing.Size(20, 20);
      this.Underline.TabIndex = 4;
      this.Underline.Text = "U";
      this.Underline.Click += new System.EventHandler(this.Underline_Click);
      // 
      // Superscript
      // 
      this.Superscript.AllowFocus = false;
      this.Superscript.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Italic);
      this.Superscript.Appearance.Options.UseFont = true;
      this.Superscript.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("Superscript.ImageOptions.Image")));
      this.Superscript.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.TopLeft;
      this.Superscript.Location = new System.Drawing.Point(66, 3);
      this.Superscript.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
      this.Superscript.Name = "Superscript";
      this.Superscript.Size = new System.Drawing.Size(20, 20);
      this.Superscript.TabIndex = 7;
      this.Superscript.Text = "Sp";
      this.Superscript.Click += new System.EventHandler(this.Superscript_Click);
      // 
      // Subscript
      // 
      this.Subscript.AllowFocus = false;
      this.Subscript.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Italic);
      this.Subscript.Appearance.Options.UseFont = true;
      this.Subscript.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("Subscript.ImageOptions.Image")));
      this.Subscript.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.TopLeft;
      this.Subscript.Location = new System.Drawing.Point(88, 3);
      this.Subscript.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
      this.Subscript.Name = "Subscript";
      this.Subscript.Size = new System.Drawing.Size(20, 20);
      this.Subscript.TabIndex = 8;
      this.Subscript.Text = "Sb";
      this.Subscript.Click += new System.EventHandler(this.Subscript_Click);
      // 
      // TextEditPanel
      // 
      this.TextEditPanel.Appearance.BackColor = System.Drawing.SystemColors.Window;
      this.TextEditPanel.Appearance.Options.UseBackColor = true;
      this.TextEditPanel.Controls.Add(this.TextEdit);
      this.TextEditPanel.Location = new System.Drawing.Point(6, 6);
      this.TextEditPanel.MinimumSize = new System.Drawing.Size(180, 21);
      this.TextEditPanel.Name = "TextEditPanel";
      this.TextEditPanel.Size = new System.Drawing.Size(180, 21);
      this.TextEditPanel.TabIndex = 9;
      this.TextEditPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.TextEditPanel_Paint);
      // 
      // FontEdit
      // 
      this.FontEdit.EditValue = "10";
      this.FontEdit.Location = new System.Drawing.Point(110, 3);
      this.FontEdit.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
      this.FontEdit.Name = "FontEdit";
      this.FontEdit.Properties.AllowFocused = false;
      this.FontEdit.Properties.AllowNullInput = DefaultBoolean.False;
      this.FontEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.FontEdit.Properties.DropDownRows = 9;
      this.FontEdit.Properties.EditFormat.FormatString = "##0.#";
      this.FontEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;
      this.FontEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      this.FontEdit.Size = new System.Drawing.Size(42, 20);
      this.FontEdit.TabIndex = 48;
      // 
      // PlusEdit
      // 
      this.PlusEdit.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.PlusEdit.EditValue = "Abs.";
      this.PlusEdit.Location = new System.Drawing.Point(153, 3);
      this.PlusEdit.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
      this.PlusEdit.Name = "PlusEdit";
      this.PlusEdit.Properties.AllowFocused = false;
      this.PlusEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
      this.PlusEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.PlusEdit.Properties.DropDownRows = 9;
      this.PlusEdit.Properties.EditFormat.FormatString = "##0.#";
      this.PlusEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;
      this.PlusEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      this.PlusEdit.Size = new System.Drawing.Size(143, 20);
      this.PlusEdit.TabIndex = 48;
      // 
      // FlowLayoutPanel
      // 
      this.FlowLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.FlowLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.FlowLayoutPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.FlowLayoutPanel.Controls.Add(this.PlusEdit);
      this.FlowLayoutPanel.Controls.Add(this.FontEdit);
      this.FlowLayoutPanel.Controls.Add(this.Subscript);
      this.FlowLayoutPanel.Controls.Add(this.Superscript);
      this.FlowLayoutPanel.Controls.Add(this.Underline);
      this.FlowLayoutPanel.Controls.Add(this.Italic);
      this.FlowLayoutPanel.Controls.Add(this.Bold);
      this.FlowLayoutPanel.Location = new System.Drawing.Point(6, 29);
      this.FlowLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
      this.FlowLayoutPanel.Name = "FlowLayoutPanel";
      this.FlowLayoutPanel.Size = new System.Drawing.Size(300, 24);
      this.FlowLayoutPanel.TabIndex = 50;
      // 
      // TextEdit
      // 
      this.TextEdit.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.TextEdit.BulletIndent = 10;
      this.TextEdit.Dock = System.Windows.Forms.DockStyle.Fill;
      this.TextEdit.HideSelection = false;
      this.TextEdit.Location = new System.Drawing.Point(2, 2);
      this.TextEdit.Margin = new System.Windows.Forms.Padding(0);
      this.TextEdit.Name = "TextEdit";
      this.TextEdit.ProtectedText = null;
      this.TextEdit.ProtectedTextStart = 0;
      this.TextEdit.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
      this.TextEdit.Size = new System.Drawing.Size(176, 17);
      this.TextEdit.TabIndex = 6;
      this.TextEdit.Text = "";
      this.TextEdit.ContentsResized += new System.Windows.Forms.ContentsResizedEventHandler(this.TextEdit_ContentsResized);
      this.TextEdit.SelectionChanged += new System.EventHandler(this.TextEdit_SelectionChanged);
      this.TextEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextEdit_KeyDown);
      // 
      // WaterfallSetTextForm
      // 
      this.Appearance.BackColor = System.Drawing.Color.White;
      this.Appearance.Options.UseBackColor = true;
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(310, 60);
      this.Controls.Add(this.FlowLayoutPanel);
      this.Controls.Add(this.TextEditPanel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "WaterfallSetTextForm";
      this.Padding = new System.Windows.Forms.Padding(3);
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WaterfallSetTextForm_FormClosing);
      this.Shown += new System.EventHandler(this.WaterfallSetTextForm_Shown);
      ((System.ComponentModel.ISupportInitialize)(this.TextEditPanel)).EndInit();
      this.TextEditPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.FontEdit.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.PlusEdit.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.FlowLayoutPanel)).EndInit();
      this.FlowLayoutPanel.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    private DevExpress.XtraEditors.CheckButton Bold;
    private DevExpress.XtraEditors.CheckButton Italic;
    private DevExpress.XtraEditors.CheckButton Underline;
    private telteZo.Controls.RichTextBoxEx TextEdit;
    private DevExpress.XtraEditors.CheckButton Superscript;
    private DevExpress.XtraEditors.CheckButton Subscript;
    private DevExpress.XtraEditors.PanelControl TextEditPanel;
    private DevExpress.XtraEditors.ComboBoxEdit FontEdit;
    private DevExpress.XtraEditors.ComboBoxEdit PlusEdit;
    private DevExpress.XtraEditors.PanelControl FlowLayoutPanel;
  }
}
