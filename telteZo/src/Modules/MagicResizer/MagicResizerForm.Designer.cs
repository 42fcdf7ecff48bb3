namespace telteZo.Modules.MagicResizer
{
	partial class MagicResizerForm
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
			this.Heading = new DevExpress.XtraEditors.LabelControl();
			this.Logo = new System.Windows.Forms.PictureBox();
			this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
			this.OkButton = new DevExpress.XtraEditors.SimpleButton();
			this.RadioPercent = new DevExpress.XtraEditors.CheckEdit();
			this.Table = new System.Windows.Forms.TableLayoutPanel();
			this.CheckLineWeight = new DevExpress.XtraEditors.CheckEdit();
			this.CheckFontSize = new DevExpress.XtraEditors.CheckEdit();
			this.AutomaticScaling = new DevExpress.XtraEditors.LabelControl();
			this.CheckTextMargin = new DevExpress.XtraEditors.CheckEdit();
			this.CheckTextIndent = new DevExpress.XtraEditors.CheckEdit();
			this.RadioHeight = new DevExpress.XtraEditors.CheckEdit();
			this.RadioWidth = new DevExpress.XtraEditors.CheckEdit();
			this.EditHeight = new DevExpress.XtraEditors.SpinEdit();
			this.EditWidth = new DevExpress.XtraEditors.SpinEdit();
			this.EditPercent = new DevExpress.XtraEditors.SpinEdit();
			this.HeightUnit = new DevExpress.XtraEditors.ComboBoxEdit();
			this.WidthUnit = new DevExpress.XtraEditors.ComboBoxEdit();
			this.TargetSize = new DevExpress.XtraEditors.LabelControl();
			this.Origin = new DevExpress.XtraEditors.LabelControl();
			this.Hint = new DevExpress.XtraEditors.LabelControl();
			this.OriginBottomRight = new DevExpress.XtraEditors.CheckButton();
			this.OriginMiddleRight = new DevExpress.XtraEditors.CheckButton();
			this.OriginTopRight = new DevExpress.XtraEditors.CheckButton();
			this.OriginBottomCenter = new DevExpress.XtraEditors.CheckButton();
			this.OriginBottomLeft = new DevExpress.XtraEditors.CheckButton();
			this.OriginMiddleCenter = new DevExpress.XtraEditors.CheckButton();
			this.OriginMiddleLeft = new DevExpress.XtraEditors.CheckButton();
			this.OriginTopCenter = new DevExpress.XtraEditors.CheckButton();
			this.OriginTopLeft = new DevExpress.XtraEditors.CheckButton();
			((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
			this.ButtonPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.RadioPercent.Properties)).BeginInit();
			this.Table.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.CheckLineWeight.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.CheckFontSize.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.CheckTextMargin.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.CheckTextIndent.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.RadioHeight.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.RadioWidth.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.EditHeight.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.EditWidth.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.EditPercent.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.HeightUnit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.WidthUnit.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// Heading
			// 
			this.Heading.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
			this.Heading.Appearance.Options.UseFont = true;
			this.Heading.Appearance.Options.UseTextOptions = true;
			this.Heading.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.Heading.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.Heading.Location = new System.Drawing.Point(52, 10);
			this.Heading.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.Heading.Name = "Heading";
			this.Heading.Size = new System.Drawing.Size(418, 32);
			this.Heading.TabIndex = 4;
			this.Heading.Text = "The Magic Resizer allows you to resize objects and groups of objects, scaling text" +
    " and line weights as well.";
			// 
			// Logo
			// 
			this.Logo.Image = global::telteZo.Properties.Resources.Logo32;
			this.Logo.Location = new System.Drawing.Point(10, 10);
			this.Logo.Margin = new System.Windows.Forms.Padding(0);
			this.Logo.Name = "Logo";
			this.Logo.Size = new System.Drawing.Size(32, 32);
			this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.Logo.TabIndex = 3;
			this.Logo.TabStop = false;
			// 
			// ButtonPanel
			// 
			this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
			this.ButtonPanel.Controls.Add(this.CloseButton);
			this.ButtonPanel.Controls.Add(this.OkButton);
			this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this.ButtonPanel.Location = new System.Drawing.Point(107, 235);
			this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
			this.ButtonPanel.Name = "ButtonPanel";
			this.ButtonPanel.Size = new System.Drawing.Size(363, 23);
			this.ButtonPanel.TabIndex = 10;
			// 
			// CloseButton
			// 
			this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CloseButton.Location = new System.Drawing.Point(301, 0);
			this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size(62, 23);
			this.CloseButton.TabIndex = 8;
			this.CloseButton.Text = "&Cancel";
			this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
			// 
			// OkButton
			// 
			this.OkButton.Location = new System.Drawing.Point(191, 0);
			this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.OkButton.Name = "OkButton";
			this.OkButton.Size = new System.Drawing.Size(100, 23);
			this.OkButton.TabIndex = 7;
			this.OkButton.Text = "&Resize";
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// RadioPercent
			// 
			this.RadioPercent.EditValue = true;
			this.RadioPercent.Location = new System.Drawing.Point(0, 19);
			this.RadioPercent.Margin = new System.Windows.Forms.Padding(0);
			this.RadioPercent.Name = "RadioPercent";
			this.RadioPercent.Properties.Caption = "Percent of Current Size";
			this.RadioPercent.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.RadioPercent.Properties.RadioGroupIndex = 0;
			this.RadioPercent.Size = new System.Drawing.Size(142, 19);
			this.RadioPercent.TabIndex = 11;
			// 
			// Table
			// 
			this.Table.AutoSize = true;
			this.Table.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Table.BackColor = System.Drawing.Color.Transparent;
			this.Table.ColumnCount = 4;
			this.Table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.Table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.Table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.Table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.Table.Controls.Add(this.CheckLineWeight, 3, 2);
			this.Table.Controls.Add(this.CheckFontSize, 3, 1);
			this.Table.Controls.Add(this.AutomaticScaling, 3, 0);
			this.Table.Controls.Add(this.CheckTextMargin, 3, 3);
			this.Table.Controls.Add(this.CheckTextIndent, 3, 4);
			this.Table.Controls.Add(this.RadioHeight, 0, 3);
			this.Table.Controls.Add(this.RadioWidth, 0, 2);
			this.Table.Controls.Add(this.RadioPercent, 0, 1);
			this.Table.Controls.Add(this.EditHeight, 1, 3);
			this.Table.Controls.Add(this.EditWidth, 1, 2);
			this.Table.Controls.Add(this.EditPercent, 1, 1);
			this.Table.Controls.Add(this.HeightUnit, 2, 3);
			this.Table.Controls.Add(this.WidthUnit, 2, 2);
			this.Table.Controls.Add(this.TargetSize, 0, 0);
			this.Table.Controls.Add(this.Origin, 0, 4);
			this.Table.Location = new System.Drawing.Point(50, 113);
			this.Table.Name = "Table";
			this.Table.RowCount = 5;
			this.Table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.Table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.Table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.Table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.Table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.Table.Size = new System.Drawing.Size(379, 107);
			this.Table.TabIndex = 12;
			// 
			// CheckLineWeight
			// 
			this.CheckLineWeight.EditValue = true;
			this.CheckLineWeight.Location = new System.Drawing.Point(285, 42);
			this.CheckLineWeight.Margin = new System.Windows.Forms.Padding(20, 0, 0, 0);
			this.CheckLineWeight.Name = "CheckLineWeight";
			this.CheckLineWeight.Properties.Caption = "Line Weight";
			this.CheckLineWeight.Size = new System.Drawing.Size(90, 19);
			this.CheckLineWeight.TabIndex = 15;
			// 
			// CheckFontSize
			// 
			this.CheckFontSize.EditValue = true;
			this.CheckFontSize.Location = new System.Drawing.Point(285, 19);
			this.CheckFontSize.Margin = new System.Windows.Forms.Padding(20, 0, 0, 0);
			this.CheckFontSize.Name = "CheckFontSize";
			this.CheckFontSize.Properties.Caption = "Font Size";
			this.CheckFontSize.Size = new System.Drawing.Size(75, 19);
			this.CheckFontSize.TabIndex = 14;
			// 
			// AutomaticScaling
			// 
			this.AutomaticScaling.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
			this.AutomaticScaling.Appearance.Options.UseFont = true;
			this.AutomaticScaling.Location = new System.Drawing.Point(285, 3);
			this.AutomaticScaling.Margin = new System.Windows.Forms.Padding(20, 3, 0, 3);
			this.AutomaticScaling.Name = "AutomaticScaling";
			this.AutomaticScaling.Size = new System.Drawing.Size(94, 13);
			this.AutomaticScaling.TabIndex = 16;
			this.AutomaticScaling.Text = "Automatic Scaling";
			// 
			// CheckTextMargin
			// 
			this.CheckTextMargin.EditValue = true;
			this.CheckTextMargin.Location = new System.Drawing.Point(285, 65);
			this.CheckTextMargin.Margin = new System.Windows.Forms.Padding(20, 0, 0, 0);
			this.CheckTextMargin.Name = "CheckTextMargin";
			this.CheckTextMargin.Properties.Caption = "Text Margin";
			this.CheckTextMargin.Size = new System.Drawing.Size(90, 19);
			this.CheckTextMargin.TabIndex = 22;
			// 
			// CheckTextIndent
			// 
			this.CheckTextIndent.EditValue = true;
			this.CheckTextIndent.Location = new System.Drawing.Point(285, 88);
			this.CheckTextIndent.Margin = new System.Windows.Forms.Padding(20, 0, 0, 0);
			this.CheckTextIndent.Name = "CheckTextIndent";
			this.CheckTextIndent.Properties.Caption = "Text Indent";
			this.CheckTextIndent.Size = new System.Drawing.Size(90, 19);
			this.CheckTextIndent.TabIndex = 23;
			// 
			// RadioHeight
			// 
			this.RadioHeight.Location = new System.Drawing.Point(0, 65);
			this.RadioHeight.Margin = new System.Windows.Forms.Padding(0);
			this.RadioHeight.Name = "RadioHeight";
			this.RadioHeight.Properties.Caption = "Target Height";
			this.RadioHeight.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.RadioHeight.Properties.RadioGroupIndex = 0;
			this.RadioHeight.Size = new System.Drawing.Size(142, 19);
			this.RadioHeight.TabIndex = 13;
			this.RadioHeight.TabStop = false;
			// 
			// RadioWidth
			// 
			this.RadioWidth.Location = new System.Drawing.Point(0, 42);
			this.RadioWidth.Margin = new System.Windows.Forms.Padding(0);
			this.RadioWidth.Name = "RadioWidth";
			this.RadioWidth.Properties.Caption = "Target Width";
			this.RadioWidth.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.RadioWidth.Properties.RadioGroupIndex = 0;
			this.RadioWidth.Size = new System.Drawing.Size(142, 19);
			this.RadioWidth.TabIndex = 12;
			this.RadioWidth.TabStop = false;
			// 
			// EditHeight
			// 
			this.EditHeight.Enabled = false;
			this.EditHeight.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.EditHeight.Location = new System.Drawing.Point(152, 65);
			this.EditHeight.Margin = new System.Windows.Forms.Padding(10, 0, 0, 3);
			this.EditHeight.Name = "EditHeight";
			this.EditHeight.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.EditHeight.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
			this.EditHeight.Properties.Mask.EditMask = "###0.00";
			this.EditHeight.Properties.Mask.ShowPlaceHolders = false;
			this.EditHeight.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.EditHeight.Properties.MaxValue = new decimal(new int[] {
            999,
            0,
            0,
            0});
			this.EditHeight.Size = new System.Drawing.Size(70, 20);
			this.EditHeight.TabIndex = 14;
			// 
			// EditWidth
			// 
			this.EditWidth.Enabled = false;
			this.EditWidth.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.EditWidth.Location = new System.Drawing.Point(152, 42);
			this.EditWidth.Margin = new System.Windows.Forms.Padding(10, 0, 0, 3);
			this.EditWidth.Name = "EditWidth";
			this.EditWidth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.EditWidth.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
			this.EditWidth.Properties.Mask.EditMask = "###0.00";
			this.EditWidth.Properties.Mask.ShowPlaceHolders = false;
			this.EditWidth.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.EditWidth.Properties.MaxValue = new decimal(new int[] {
            999,
            0,
            0,
            0});
			this.EditWidth.Size = new System.Drawing.Size(70, 20);
			this.EditWidth.TabIndex = 4;
			// 
			// EditPercent
			// 
			this.EditPercent.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.EditPercent.Location = new System.Drawing.Point(152, 19);
			this.EditPercent.Margin = new System.Windows.Forms.Padding(10, 0, 0, 3);
			this.EditPercent.Name = "EditPercent";
			this.EditPercent.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.EditPercent.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
			this.EditPercent.Properties.Mask.EditMask = "p1";
			this.EditPercent.Properties.Mask.ShowPlaceHolders = false;
			this.EditPercent.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.EditPercent.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.EditPercent.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            131072});
			this.EditPercent.Size = new System.Drawing.Size(70, 20);
			this.EditPercent.TabIndex = 3;
			// 
			// HeightUnit
			// 
			this.HeightUnit.EditValue = "cm";
			this.HeightUnit.Enabled = false;
			this.HeightUnit.Location = new System.Drawing.Point(225, 65);
			this.HeightUnit.Margin = new System.Windows.Forms.Padding(3, 0, 0, 3);
			this.HeightUnit.Name = "HeightUnit";
			this.HeightUnit.Properties.AllowFocused = false;
			this.HeightUnit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.HeightUnit.Properties.Items.AddRange(new object[] {
            "cm",
            "in",
            "pt"});
			this.HeightUnit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.HeightUnit.Size = new System.Drawing.Size(40, 20);
			this.HeightUnit.TabIndex = 21;
			this.HeightUnit.SelectedValueChanged += new System.EventHandler(this.HeightUnit_SelectedValueChanged);
			// 
			// WidthUnit
			// 
			this.WidthUnit.EditValue = "cm";
			this.WidthUnit.Enabled = false;
			this.WidthUnit.Location = new System.Drawing.Point(225, 42);
			this.WidthUnit.Margin = new System.Windows.Forms.Padding(3, 0, 0, 3);
			this.WidthUnit.Name = "WidthUnit";
			this.WidthUnit.Properties.AllowFocused = false;
			this.WidthUnit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.WidthUnit.Properties.Items.AddRange(new object[] {
            "cm",
            "in",
            "pt"});
			this.WidthUnit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.WidthUnit.Size = new System.Drawing.Size(40, 20);
			this.WidthUnit.TabIndex = 21;
			this.WidthUnit.SelectedValueChanged += new System.EventHandler(this.WidthUnit_SelectedValueChanged);
			// 
			// TargetSize
			// 
			this.TargetSize.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
			this.TargetSize.Appearance.Options.UseFont = true;
			this.TargetSize.Location = new System.Drawing.Point(0, 3);
			this.TargetSize.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
			this.TargetSize.Name = "TargetSize";
			this.TargetSize.Size = new System.Drawing.Size(56, 13);
			this.TargetSize.TabIndex = 24;
			this.TargetSize.Text = "Target Size";
			// 
			// Origin
			// 
			this.Origin.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
			this.Origin.Appearance.Options.UseFont = true;
			this.Origin.Location = new System.Drawing.Point(0, 91);
			this.Origin.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
			this.Origin.Name = "Origin";
			this.Origin.Size = new System.Drawing.Size(57, 13);
			this.Origin.TabIndex = 24;
			this.Origin.Text = "Relative To";
			// 
			// Hint
			// 
			this.Hint.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.Hint.Appearance.Options.UseFont = true;
			this.Hint.Appearance.Options.UseTextOptions = true;
			this.Hint.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.Hint.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.Hint.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.Hint.Location = new System.Drawing.Point(52, 49);
			this.Hint.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.Hint.Name = "Hint";
			this.Hint.Size = new System.Drawing.Size(418, 56);
			this.Hint.TabIndex = 13;
			// 
			// OriginBottomRight
			// 
			this.OriginBottomRight.AllowFocus = false;
			this.OriginBottomRight.GroupIndex = 0;
			this.OriginBottomRight.Location = new System.Drawing.Point(77, 248);
			this.OriginBottomRight.Margin = new System.Windows.Forms.Padding(1);
			this.OriginBottomRight.Name = "OriginBottomRight";
			this.OriginBottomRight.Size = new System.Drawing.Size(10, 10);
			this.OriginBottomRight.TabIndex = 22;
			this.OriginBottomRight.TabStop = false;
			// 
			// OriginMiddleRight
			// 
			this.OriginMiddleRight.AllowFocus = false;
			this.OriginMiddleRight.GroupIndex = 0;
			this.OriginMiddleRight.Location = new System.Drawing.Point(77, 236);
			this.OriginMiddleRight.Margin = new System.Windows.Forms.Padding(1);
			this.OriginMiddleRight.Name = "OriginMiddleRight";
			this.OriginMiddleRight.Size = new System.Drawing.Size(10, 10);
			this.OriginMiddleRight.TabIndex = 23;
			this.OriginMiddleRight.TabStop = false;
			// 
			// OriginTopRight
			// 
			this.OriginTopRight.AllowFocus = false;
			this.OriginTopRight.GroupIndex = 0;
			this.OriginTopRight.Location = new System.Drawing.Point(77, 224);
			this.OriginTopRight.Margin = new System.Windows.Forms.Padding(1);
			this.OriginTopRight.Name = "OriginTopRight";
			this.OriginTopRight.Size = new System.Drawing.Size(10, 10);
			this.OriginTopRight.TabIndex = 24;
			this.OriginTopRight.TabStop = false;
			// 
			// OriginBottomCenter
			// 
			this.OriginBottomCenter.AllowFocus = false;
			this.OriginBottomCenter.GroupIndex = 0;
			this.OriginBottomCenter.Location = new System.Drawing.Point(65, 248);
			this.OriginBottomCenter.Margin = new System.Windows.Forms.Padding(1);
			this.OriginBottomCenter.Name = "OriginBottomCenter";
			this.OriginBottomCenter.Size = new System.Drawing.Size(10, 10);
			this.OriginBottomCenter.TabIndex = 21;
			this.OriginBottomCenter.TabStop = false;
			// 
			// OriginBottomLeft
			// 
			this.OriginBottomLeft.AllowFocus = false;
			this.OriginBottomLeft.GroupIndex = 0;
			this.OriginBottomLeft.Location = new System.Drawing.Point(53, 248);
			this.OriginBottomLeft.Margin = new System.Windows.Forms.Padding(1);
			this.OriginBottomLeft.Name = "OriginBottomLeft";
			this.OriginBottomLeft.Size = new System.Drawing.Size(10, 10);
			this.OriginBottomLeft.TabIndex = 18;
			this.OriginBottomLeft.TabStop = false;
			// 
			// OriginMiddleCenter
			// 
			this.OriginMiddleCenter.AllowFocus = false;
			this.OriginMiddleCenter.GroupIndex = 0;
			this.OriginMiddleCenter.Location = new System.Drawing.Point(65, 236);
			this.OriginMiddleCenter.Margin = new System.Windows.Forms.Padding(1);
			this.OriginMiddleCenter.Name = "OriginMiddleCenter";
			this.OriginMiddleCenter.Size = new System.Drawing.Size(10, 10);
			this.OriginMiddleCenter.TabIndex = 20;
			this.OriginMiddleCenter.TabStop = false;
			// 
			// OriginMiddleLeft
			// 
			this.OriginMiddleLeft.AllowFocus = false;
			this.OriginMiddleLeft.GroupIndex = 0;
			this.OriginMiddleLeft.Location = new System.Drawing.Point(53, 236);
			this.OriginMiddleLeft.Margin = new System.Windows.Forms.Padding(1);
			this.OriginMiddleLeft.Name = "OriginMiddleLeft";
			this.OriginMiddleLeft.Size = new System.Drawing.Size(10, 10);
			this.OriginMiddleLeft.TabIndex = 17;
			this.OriginMiddleLeft.TabStop = false;
			// 
			// OriginTopCenter
			// 
			this.OriginTopCenter.AllowFocus = false;
			this.OriginTopCenter.GroupIndex = 0;
			this.OriginTopCenter.Location = new System.Drawing.Point(65, 224);
			this.OriginTopCenter.Margin = new System.Windows.Forms.Padding(1);
			this.OriginTopCenter.Name = "OriginTopCenter";
			this.OriginTopCenter.Size = new System.Drawing.Size(10, 10);
			this.OriginTopCenter.TabIndex = 19;
			this.OriginTopCenter.TabStop = false;
			// 
			// OriginTopLeft
			// 
			this.OriginTopLeft.AllowFocus = false;
			this.OriginTopLeft.Checked = true;
			this.OriginTopLeft.GroupIndex = 0;
			this.OriginTopLeft.Location = new System.Drawing.Point(53, 224);
			this.OriginTopLeft.Margin = new System.Windows.Forms.Padding(1);
			this.OriginTopLeft.Name = "OriginTopLeft";
			this.OriginTopLeft.Size = new System.Drawing.Size(10, 10);
			this.OriginTopLeft.TabIndex = 16;
			// 
			// MagicResizerForm
			// 
			this.AcceptButton = this.OkButton;
			this.Appearance.BackColor = System.Drawing.Color.White;
			this.Appearance.Options.UseBackColor = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.CloseButton;
			this.ClientSize = new System.Drawing.Size(480, 268);
			this.Controls.Add(this.OriginBottomRight);
			this.Controls.Add(this.OriginMiddleRight);
			this.Controls.Add(this.OriginTopRight);
			this.Controls.Add(this.OriginBottomCenter);
			this.Controls.Add(this.OriginBottomLeft);
			this.Controls.Add(this.OriginMiddleCenter);
			this.Controls.Add(this.OriginMiddleLeft);
			this.Controls.Add(this.OriginTopCenter);
			this.Controls.Add(this.OriginTopLeft);
			this.Controls.Add(this.Hint);
			this.Controls.Add(this.Table);
			this.Controls.Add(this.ButtonPanel);
			this.Controls.Add(this.Heading);
			this.Controls.Add(this.Logo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = global::telteZo.Properties.Resources.Logo;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MagicResizerForm";
			this.Padding = new System.Windows.Forms.Padding(10);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Magic Resizer";
			this.Activated += new System.EventHandler(this.MagicResizerForm_Activated);
			((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
			this.ButtonPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.RadioPercent.Properties)).EndInit();
			this.Table.ResumeLayout(false);
			this.Table.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.CheckLineWeight.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.CheckFontSize.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.CheckTextMargin.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.CheckTextIndent.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.RadioHeight.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.RadioWidth.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.EditHeight.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.EditWidth.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.EditPercent.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.HeightUnit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.WidthUnit.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private DevExpress.XtraEditors.LabelControl Heading;
		private System.Windows.Forms.PictureBox Logo;
		private System.Windows.Forms.FlowLayoutPanel ButtonPanel;
		private DevExpress.XtraEditors.SimpleButton CloseButton;
		private DevExpress.XtraEditors.SimpleButton OkButton;
		private DevExpress.XtraEditors.CheckEdit RadioPercent;
		private System.Windows.Forms.TableLayoutPanel Table;
		private DevExpress.XtraEditors.CheckEdit RadioHeight;
		private DevExpress.XtraEditors.CheckEdit RadioWidth;
		public DevExpress.XtraEditors.SpinEdit EditWidth;
		public DevExpress.XtraEditors.SpinEdit EditPercent;
		public DevExpress.XtraEditors.SpinEdit EditHeight;
		private DevExpress.XtraEditors.LabelControl Hint;
		private DevExpress.XtraEditors.CheckEdit CheckLineWeight;
		private DevExpress.XtraEditors.CheckEdit CheckFontSize;
		private DevExpress.XtraEditors.LabelControl AutomaticScaling;
		private DevExpress.XtraEditors.ComboBoxEdit HeightUnit;
		private DevExpress.XtraEditors.ComboBoxEdit WidthUnit;
		private DevExpress.XtraEditors.CheckEdit CheckTextMargin;
		private DevExpress.XtraEditors.CheckEdit CheckTextIndent;
		private DevExpress.XtraEditors.LabelControl TargetSize;
		private DevExpress.XtraEditors.CheckButton OriginBottomRight;
		private DevExpress.XtraEditors.CheckButton OriginMiddleRight;
		private DevExpress.XtraEditors.CheckButton OriginTopRight;
		private DevExpress.XtraEditors.CheckButton OriginBottomCenter;
		private DevExpress.XtraEditors.CheckButton OriginBottomLeft;
		private DevExpress.XtraEditors.CheckButton OriginMiddleCenter;
		private DevExpress.XtraEditors.CheckButton OriginMiddleLeft;
		private DevExpress.XtraEditors.CheckButton OriginTopCenter;
		private DevExpress.XtraEditors.CheckButton OriginTopLeft;
		private DevExpress.XtraEditors.LabelControl Origin;
	}
}
