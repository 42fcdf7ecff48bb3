namespace telteZo.Modules.Fonts
{
	partial class ReplaceFontsForm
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
			this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
			this.OkButton = new DevExpress.XtraEditors.SimpleButton();
			this.Logo = new System.Windows.Forms.PictureBox();
			this.Table = new System.Windows.Forms.TableLayoutPanel();
			this.ReplaceLabel = new DevExpress.XtraEditors.LabelControl();
			this.SearchLabel = new DevExpress.XtraEditors.LabelControl();
			this.ThemeFontRadio = new DevExpress.XtraEditors.CheckEdit();
			this.OtherRadio = new DevExpress.XtraEditors.CheckEdit();
			this.ReplaceLatinEdit = new DevExpress.XtraEditors.ComboBoxEdit();
			this.ReplaceLatinLabel = new DevExpress.XtraEditors.LabelControl();
			this.ReplaceComplexScriptEdit = new DevExpress.XtraEditors.ComboBoxEdit();
			this.ReplaceComplexScriptLabel = new DevExpress.XtraEditors.LabelControl();
			this.ReplaceEastAsianEdit = new DevExpress.XtraEditors.ComboBoxEdit();
			this.ReplaceEastAsianLabel = new DevExpress.XtraEditors.LabelControl();
			this.ThemeFontEdit = new DevExpress.XtraEditors.ComboBoxEdit();
			this.ApplyToLabel = new DevExpress.XtraEditors.LabelControl();
			this.SelectionRadio = new DevExpress.XtraEditors.CheckEdit();
			this.PresentationRadio = new DevExpress.XtraEditors.CheckEdit();
			this.SearchLatinEdit = new DevExpress.XtraEditors.ComboBoxEdit();
			this.SearchLatinLabel = new DevExpress.XtraEditors.LabelControl();
			this.SearchEastAsianLabel = new DevExpress.XtraEditors.LabelControl();
			this.SearchComplexScriptLabel = new DevExpress.XtraEditors.LabelControl();
			this.SearchEastAsianEdit = new DevExpress.XtraEditors.ComboBoxEdit();
			this.SearchComplexScriptEdit = new DevExpress.XtraEditors.ComboBoxEdit();
			this.RestrictCheck = new DevExpress.XtraEditors.CheckEdit();
			this.ButtonPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
			this.Table.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ThemeFontRadio.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.OtherRadio.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ReplaceLatinEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ReplaceComplexScriptEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ReplaceEastAsianEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ThemeFontEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SelectionRadio.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PresentationRadio.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SearchLatinEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SearchEastAsianEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SearchComplexScriptEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.RestrictCheck.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// ButtonPanel
			// 
			this.ButtonPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
			this.ButtonPanel.Controls.Add(this.CloseButton);
			this.ButtonPanel.Controls.Add(this.OkButton);
			this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this.ButtonPanel.Location = new System.Drawing.Point(52, 350);
			this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
			this.ButtonPanel.Name = "ButtonPanel";
			this.ButtonPanel.Size = new System.Drawing.Size(381, 23);
			this.ButtonPanel.TabIndex = 12;
			// 
			// CloseButton
			// 
			this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CloseButton.Location = new System.Drawing.Point(319, 0);
			this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size(62, 23);
			this.CloseButton.TabIndex = 9;
			this.CloseButton.Text = "CloseButton";
			this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
			// 
			// OkButton
			// 
			this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OkButton.Location = new System.Drawing.Point(209, 0);
			this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.OkButton.Name = "OkButton";
			this.OkButton.Size = new System.Drawing.Size(100, 23);
			this.OkButton.TabIndex = 8;
			this.OkButton.Text = "OkButton";
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// Logo
			// 
			this.Logo.Image = global::telteZo.Properties.Resources.Logo32;
			this.Logo.Location = new System.Drawing.Point(10, 10);
			this.Logo.Margin = new System.Windows.Forms.Padding(0);
			this.Logo.Name = "Logo";
			this.Logo.Size = new System.Drawing.Size(32, 32);
			this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.Logo.TabIndex = 10;
			this.Logo.TabStop = false;
			// 
			// Table
			// 
			this.Table.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.Table.BackColor = System.Drawing.Color.Transparent;
			this.Table.ColumnCount = 4;
			this.Table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.Table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.Table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.Table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 121F));
			this.Table.Controls.Add(this.ReplaceLabel, 0, 5);
			this.Table.Controls.Add(this.SearchLabel, 0, 2);
			this.Table.Controls.Add(this.ThemeFontRadio, 1, 5);
			this.Table.Controls.Add(this.OtherRadio, 1, 8);
			this.Table.Controls.Add(this.ReplaceLatinEdit, 2, 9);
			this.Table.Controls.Add(this.ReplaceLatinLabel, 1, 9);
			this.Table.Controls.Add(this.ReplaceComplexScriptEdit, 2, 11);
			this.Table.Controls.Add(this.ReplaceComplexScriptLabel, 1, 11);
			this.Table.Controls.Add(this.ReplaceEastAsianEdit, 2, 10);
			this.Table.Controls.Add(this.ReplaceEastAsianLabel, 1, 10);
			this.Table.Controls.Add(this.ThemeFontEdit, 1, 6);
			this.Table.Controls.Add(this.ApplyToLabel, 0, 0);
			this.Table.Controls.Add(this.SelectionRadio, 1, 1);
			this.Table.Controls.Add(this.PresentationRadio, 1, 0);
			this.Table.Controls.Add(this.SearchLatinEdit, 2, 2);
			this.Table.Controls.Add(this.SearchLatinLabel, 1, 2);
			this.Table.Controls.Add(this.SearchEastAsianLabel, 1, 3);
			this.Table.Controls.Add(this.SearchComplexScriptLabel, 1, 4);
			this.Table.Controls.Add(this.SearchEastAsianEdit, 2, 3);
			this.Table.Controls.Add(this.SearchComplexScriptEdit, 2, 4);
			this.Table.Controls.Add(this.RestrictCheck, 1, 7);
			this.Table.Location = new System.Drawing.Point(52, 10);
			this.Table.Name = "Table";
			this.Table.RowCount = 13;
			this.Table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.Table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.Table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.Table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.Table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.Table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.Table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.Table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.Table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.Table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.Table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.Table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.Table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.Table.Size = new System.Drawing.Size(500, 327);
			this.Table.TabIndex = 24;
			// 
			// ReplaceLabel
			// 
			this.ReplaceLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ReplaceLabel.Location = new System.Drawing.Point(1, 146);
			this.ReplaceLabel.Margin = new System.Windows.Forms.Padding(0, 12, 10, 0);
			this.ReplaceLabel.Name = "ReplaceLabel";
			this.ReplaceLabel.Size = new System.Drawing.Size(63, 13);
			this.ReplaceLabel.TabIndex = 24;
			this.ReplaceLabel.Text = "ReplaceLabel";
			// 
			// SearchLabel
			// 
			this.SearchLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.SearchLabel.Location = new System.Drawing.Point(6, 62);
			this.SearchLabel.Margin = new System.Windows.Forms.Padding(0, 12, 10, 0);
			this.SearchLabel.Name = "SearchLabel";
			this.SearchLabel.Size = new System.Drawing.Size(58, 13);
			this.SearchLabel.TabIndex = 19;
			this.SearchLabel.Text = "SearchLabel";
			// 
			// ThemeFontRadio
			// 
			this.Table.SetColumnSpan(this.ThemeFontRadio, 2);
			this.ThemeFontRadio.EditValue = true;
			this.ThemeFontRadio.Location = new System.Drawing.Point(74, 143);
			this.ThemeFontRadio.Margin = new System.Windows.Forms.Padding(0, 9, 3, 3);
			this.ThemeFontRadio.Name = "ThemeFontRadio";
			this.ThemeFontRadio.Properties.Caption = "ThemeFontRadio";
			this.ThemeFontRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.ThemeFontRadio.Properties.RadioGroupIndex = 0;
			this.ThemeFontRadio.Size = new System.Drawing.Size(165, 19);
			this.ThemeFontRadio.TabIndex = 0;
			this.ThemeFontRadio.CheckedChanged += new System.EventHandler(this.ThemeFontRadio_CheckedChanged);
			// 
			// OtherRadio
			// 
			this.Table.SetColumnSpan(this.OtherRadio, 2);
			this.OtherRadio.Location = new System.Drawing.Point(74, 219);
			this.OtherRadio.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.OtherRadio.Name = "OtherRadio";
			this.OtherRadio.Properties.Caption = "OtherRadio";
			this.OtherRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.OtherRadio.Properties.RadioGroupIndex = 0;
			this.OtherRadio.Size = new System.Drawing.Size(165, 19);
			this.OtherRadio.TabIndex = 1;
			this.OtherRadio.TabStop = false;
			// 
			// ReplaceLatinEdit
			// 
			this.ReplaceLatinEdit.EditValue = "";
			this.ReplaceLatinEdit.Enabled = false;
			this.ReplaceLatinEdit.Location = new System.Drawing.Point(195, 244);
			this.ReplaceLatinEdit.Margin = new System.Windows.Forms.Padding(10, 3, 0, 3);
			this.ReplaceLatinEdit.Name = "ReplaceLatinEdit";
			this.ReplaceLatinEdit.Properties.AllowFocused = false;
			this.ReplaceLatinEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.ReplaceLatinEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.ReplaceLatinEdit.Size = new System.Drawing.Size(184, 20);
			this.ReplaceLatinEdit.TabIndex = 20;
			// 
			// ReplaceLatinLabel
			// 
			this.ReplaceLatinLabel.Location = new System.Drawing.Point(92, 247);
			this.ReplaceLatinLabel.Margin = new System.Windows.Forms.Padding(18, 6, 0, 0);
			this.ReplaceLatinLabel.Name = "ReplaceLatinLabel";
			this.ReplaceLatinLabel.Size = new System.Drawing.Size(48, 13);
			this.ReplaceLatinLabel.TabIndex = 23;
			this.ReplaceLatinLabel.Text = "LatinLabel";
			// 
			// ReplaceComplexScriptEdit
			// 
			this.ReplaceComplexScriptEdit.EditValue = "";
			this.ReplaceComplexScriptEdit.Enabled = false;
			this.ReplaceComplexScriptEdit.Location = new System.Drawing.Point(195, 296);
			this.ReplaceComplexScriptEdit.Margin = new System.Windows.Forms.Padding(10, 3, 0, 3);
			this.ReplaceComplexScriptEdit.Name = "ReplaceComplexScriptEdit";
			this.ReplaceComplexScriptEdit.Properties.AllowFocused = false;
			this.ReplaceComplexScriptEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.ReplaceComplexScriptEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.ReplaceComplexScriptEdit.Size = new System.Drawing.Size(184, 20);
			this.ReplaceComplexScriptEdit.TabIndex = 20;
			// 
			// ReplaceComplexScriptLabel
			// 
			this.ReplaceComplexScriptLabel.Location = new System.Drawing.Point(92, 299);
			this.ReplaceComplexScriptLabel.Margin = new System.Windows.Forms.Padding(18, 6, 0, 0);
			this.ReplaceComplexScriptLabel.Name = "ReplaceComplexScriptLabel";
			this.ReplaceComplexScriptLabel.Size = new System.Drawing.Size(93, 13);
			this.ReplaceComplexScriptLabel.TabIndex = 23;
			this.ReplaceComplexScriptLabel.Text = "ComplexScriptLabel";
			// 
			// ReplaceEastAsianEdit
			// 
			this.ReplaceEastAsianEdit.EditValue = "";
			this.ReplaceEastAsianEdit.Enabled = false;
			this.ReplaceEastAsianEdit.Location = new System.Drawing.Point(195, 270);
			this.ReplaceEastAsianEdit.Margin = new System.Windows.Forms.Padding(10, 3, 0, 3);
			this.ReplaceEastAsianEdit.Name = "ReplaceEastAsianEdit";
			this.ReplaceEastAsianEdit.Properties.AllowFocused = false;
			this.ReplaceEastAsianEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.ReplaceEastAsianEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.ReplaceEastAsianEdit.Size = new System.Drawing.Size(184, 20);
			this.ReplaceEastAsianEdit.TabIndex = 20;
			// 
			// ReplaceEastAsianLabel
			// 
			this.ReplaceEastAsianLabel.Location = new System.Drawing.Point(92, 273);
			this.ReplaceEastAsianLabel.Margin = new System.Windows.Forms.Padding(18, 6, 0, 0);
			this.ReplaceEastAsianLabel.Name = "ReplaceEastAsianLabel";
			this.ReplaceEastAsianLabel.Size = new System.Drawing.Size(72, 13);
			this.ReplaceEastAsianLabel.TabIndex = 23;
			this.ReplaceEastAsianLabel.Text = "EastAsianLabel";
			// 
			// ThemeFontEdit
			// 
			this.Table.SetColumnSpan(this.ThemeFontEdit, 2);
			this.ThemeFontEdit.EditValue = "";
			this.ThemeFontEdit.Location = new System.Drawing.Point(92, 168);
			this.ThemeFontEdit.Margin = new System.Windows.Forms.Padding(18, 3, 0, 3);
			this.ThemeFontEdit.Name = "ThemeFontEdit";
			this.ThemeFontEdit.Properties.AllowFocused = false;
			this.ThemeFontEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.ThemeFontEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.ThemeFontEdit.Size = new System.Drawing.Size(165, 20);
			this.ThemeFontEdit.TabIndex = 7;
			this.ThemeFontEdit.SelectedIndexChanged += new System.EventHandler(this.ThemeFontEdit_SelectedIndexChanged);
			// 
			// ApplyToLabel
			// 
			this.ApplyToLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ApplyToLabel.Location = new System.Drawing.Point(0, 6);
			this.ApplyToLabel.Margin = new System.Windows.Forms.Padding(0, 6, 10, 0);
			this.ApplyToLabel.Name = "ApplyToLabel";
			this.ApplyToLabel.Size = new System.Drawing.Size(64, 13);
			this.ApplyToLabel.TabIndex = 23;
			this.ApplyToLabel.Text = "ApplyToLabel";
			// 
			// SelectionRadio
			// 
			this.Table.SetColumnSpan(this.SelectionRadio, 2);
			this.SelectionRadio.Location = new System.Drawing.Point(74, 28);
			this.SelectionRadio.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.SelectionRadio.Name = "SelectionRadio";
			this.SelectionRadio.Properties.Caption = "SelectionRadio";
			this.SelectionRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.SelectionRadio.Properties.RadioGroupIndex = 1;
			this.SelectionRadio.Size = new System.Drawing.Size(91, 19);
			this.SelectionRadio.TabIndex = 22;
			this.SelectionRadio.TabStop = false;
			// 
			// PresentationRadio
			// 
			this.Table.SetColumnSpan(this.PresentationRadio, 2);
			this.PresentationRadio.EditValue = true;
			this.PresentationRadio.Location = new System.Drawing.Point(74, 3);
			this.PresentationRadio.Margin = new System.Windows.Forms.Padding(0, 3, 20, 3);
			this.PresentationRadio.Name = "PresentationRadio";
			this.PresentationRadio.Properties.Caption = "PresentationRadio";
			this.PresentationRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.PresentationRadio.Properties.RadioGroupIndex = 1;
			this.PresentationRadio.Size = new System.Drawing.Size(113, 19);
			this.PresentationRadio.TabIndex = 21;
			this.PresentationRadio.CheckedChanged += new System.EventHandler(this.PresentationRadio_CheckedChanged);
			// 
			// SearchLatinEdit
			// 
			this.SearchLatinEdit.EditValue = "";
			this.SearchLatinEdit.Location = new System.Drawing.Point(195, 59);
			this.SearchLatinEdit.Margin = new System.Windows.Forms.Padding(10, 9, 0, 3);
			this.SearchLatinEdit.Name = "SearchLatinEdit";
			this.SearchLatinEdit.Properties.AllowFocused = false;
			this.SearchLatinEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.SearchLatinEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.SearchLatinEdit.Size = new System.Drawing.Size(184, 20);
			this.SearchLatinEdit.TabIndex = 5;
			// 
			// SearchLatinLabel
			// 
			this.SearchLatinLabel.Location = new System.Drawing.Point(77, 62);
			this.SearchLatinLabel.Margin = new System.Windows.Forms.Padding(3, 12, 0, 0);
			this.SearchLatinLabel.Name = "SearchLatinLabel";
			this.SearchLatinLabel.Size = new System.Drawing.Size(48, 13);
			this.SearchLatinLabel.TabIndex = 23;
			this.SearchLatinLabel.Text = "LatinLabel";
			// 
			// SearchEastAsianLabel
			// 
			this.SearchEastAsianLabel.Location = new System.Drawing.Point(77, 88);
			this.SearchEastAsianLabel.Margin = new System.Windows.Forms.Padding(3, 6, 0, 0);
			this.SearchEastAsianLabel.Name = "SearchEastAsianLabel";
			this.SearchEastAsianLabel.Size = new System.Drawing.Size(72, 13);
			this.SearchEastAsianLabel.TabIndex = 23;
			this.SearchEastAsianLabel.Text = "EastAsianLabel";
			// 
			// SearchComplexScriptLabel
			// 
			this.SearchComplexScriptLabel.Location = new System.Drawing.Point(77, 114);
			this.SearchComplexScriptLabel.Margin = new System.Windows.Forms.Padding(3, 6, 0, 0);
			this.SearchComplexScriptLabel.Name = "SearchComplexScriptLabel";
			this.SearchComplexScriptLabel.Size = new System.Drawing.Size(93, 13);
			this.SearchComplexScriptLabel.TabIndex = 23;
			this.SearchComplexScriptLabel.Text = "ComplexScriptLabel";
			// 
			// SearchEastAsianEdit
			// 
			this.SearchEastAsianEdit.EditValue = "";
			this.SearchEastAsianEdit.Location = new System.Drawing.Point(195, 85);
			this.SearchEastAsianEdit.Margin = new System.Windows.Forms.Padding(10, 3, 0, 3);
			this.SearchEastAsianEdit.Name = "SearchEastAsianEdit";
			this.SearchEastAsianEdit.Properties.AllowFocused = false;
			this.SearchEastAsianEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.SearchEastAsianEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.SearchEastAsianEdit.Size = new System.Drawing.Size(184, 20);
			this.SearchEastAsianEdit.TabIndex = 5;
			// 
			// SearchComplexScriptEdit
			// 
			this.SearchComplexScriptEdit.EditValue = "";
			this.SearchComplexScriptEdit.Location = new System.Drawing.Point(195, 111);
			this.SearchComplexScriptEdit.Margin = new System.Windows.Forms.Padding(10, 3, 0, 3);
			this.SearchComplexScriptEdit.Name = "SearchComplexScriptEdit";
			this.SearchComplexScriptEdit.Properties.AllowFocused = false;
			this.SearchComplexScriptEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.SearchComplexScriptEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.SearchComplexScriptEdit.Size = new System.Drawing.Size(184, 20);
			this.SearchComplexScriptEdit.TabIndex = 5;
			// 
			// RestrictCheck
			// 
			this.Table.SetColumnSpan(this.RestrictCheck, 2);
			this.RestrictCheck.EditValue = true;
			this.RestrictCheck.Location = new System.Drawing.Point(91, 194);
			this.RestrictCheck.Margin = new System.Windows.Forms.Padding(17, 3, 3, 3);
			this.RestrictCheck.Name = "RestrictCheck";
			this.RestrictCheck.Properties.Caption = "RestrictCheck";
			this.RestrictCheck.Size = new System.Drawing.Size(162, 19);
			this.RestrictCheck.TabIndex = 25;
			this.RestrictCheck.Visible = false;
			// 
			// ReplaceFontsForm
			// 
			this.AcceptButton = this.OkButton;
			this.Appearance.BackColor = System.Drawing.Color.White;
			this.Appearance.Options.UseBackColor = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.CloseButton;
			this.ClientSize = new System.Drawing.Size(443, 384);
			this.Controls.Add(this.Table);
			this.Controls.Add(this.ButtonPanel);
			this.Controls.Add(this.Logo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = global::telteZo.Properties.Resources.Logo;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ReplaceFontsForm";
			this.Padding = new System.Windows.Forms.Padding(10);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Replace Font";
			this.ButtonPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
			this.Table.ResumeLayout(false);
			this.Table.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ThemeFontRadio.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.OtherRadio.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ReplaceLatinEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ReplaceComplexScriptEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ReplaceEastAsianEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ThemeFontEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SelectionRadio.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PresentationRadio.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SearchLatinEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SearchEastAsianEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SearchComplexScriptEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.RestrictCheck.Properties)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.FlowLayoutPanel ButtonPanel;
		private DevExpress.XtraEditors.SimpleButton CloseButton;
		private DevExpress.XtraEditors.SimpleButton OkButton;
		private System.Windows.Forms.PictureBox Logo;
		private System.Windows.Forms.TableLayoutPanel Table;
		private DevExpress.XtraEditors.LabelControl ReplaceLabel;
		private DevExpress.XtraEditors.LabelControl SearchLabel;
		private DevExpress.XtraEditors.ComboBoxEdit SearchLatinEdit;
		private DevExpress.XtraEditors.CheckEdit ThemeFontRadio;
		private DevExpress.XtraEditors.ComboBoxEdit ThemeFontEdit;
		private DevExpress.XtraEditors.CheckEdit OtherRadio;
		private DevExpress.XtraEditors.ComboBoxEdit ReplaceLatinEdit;
		private DevExpress.XtraEditors.CheckEdit PresentationRadio;
		private DevExpress.XtraEditors.LabelControl ApplyToLabel;
		private DevExpress.XtraEditors.CheckEdit SelectionRadio;
		private DevExpress.XtraEditors.ComboBoxEdit ReplaceEastAsianEdit;
		private DevExpress.XtraEditors.ComboBoxEdit ReplaceComplexScriptEdit;
		private DevExpress.XtraEditors.LabelControl ReplaceLatinLabel;
		private DevExpress.XtraEditors.LabelControl ReplaceEastAsianLabel;
		private DevExpress.XtraEditors.LabelControl ReplaceComplexScriptLabel;
		private DevExpress.XtraEditors.LabelControl SearchLatinLabel;
		private DevExpress.XtraEditors.LabelControl SearchEastAsianLabel;
		private DevExpress.XtraEditors.LabelControl SearchComplexScriptLabel;
		private DevExpress.XtraEditors.ComboBoxEdit SearchEastAsianEdit;
		private DevExpress.XtraEditors.ComboBoxEdit SearchComplexScriptEdit;
		private DevExpress.XtraEditors.CheckEdit RestrictCheck;
	}
}
