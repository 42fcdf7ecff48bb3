namespace telteZo.Modules.AlignPosition
{
	partial class AlignInMatrixForm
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
			this.RowsEdit = new DevExpress.XtraEditors.SpinEdit();
			this.ColumnSpacingEdit = new DevExpress.XtraEditors.SpinEdit();
			this.ColumnSpacingUnit = new DevExpress.XtraEditors.ComboBoxEdit();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.AutoRadio = new DevExpress.XtraEditors.CheckEdit();
			this.ColumnsRadio = new DevExpress.XtraEditors.CheckEdit();
			this.RowsRadio = new DevExpress.XtraEditors.CheckEdit();
			this.ColumnsEdit = new DevExpress.XtraEditors.SpinEdit();
			this.RowSpacingLabel = new DevExpress.XtraEditors.LabelControl();
			this.ColumnSpacingLabel = new DevExpress.XtraEditors.LabelControl();
			this.RowSpacingEdit = new DevExpress.XtraEditors.SpinEdit();
			this.RowSpacingUnit = new DevExpress.XtraEditors.ComboBoxEdit();
			this.SizingModeLabel = new DevExpress.XtraEditors.LabelControl();
			this.AutoFitRadio = new DevExpress.XtraEditors.CheckEdit();
			this.AllEqualRadio = new DevExpress.XtraEditors.CheckEdit();
			this.Heading = new DevExpress.XtraEditors.LabelControl();
			this.OriginBottomRight = new DevExpress.XtraEditors.CheckButton();
			this.OriginMiddleRight = new DevExpress.XtraEditors.CheckButton();
			this.OriginTopRight = new DevExpress.XtraEditors.CheckButton();
			this.OriginBottomCenter = new DevExpress.XtraEditors.CheckButton();
			this.OriginBottomLeft = new DevExpress.XtraEditors.CheckButton();
			this.OriginMiddleCenter = new DevExpress.XtraEditors.CheckButton();
			this.OriginMiddleLeft = new DevExpress.XtraEditors.CheckButton();
			this.OriginTopCenter = new DevExpress.XtraEditors.CheckButton();
			this.OriginTopLeft = new DevExpress.XtraEditors.CheckButton();
			this.AlignmentLabel = new DevExpress.XtraEditors.LabelControl();
			this.ButtonPanel.SuspendLayout();

			((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.RowsEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ColumnSpacingEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ColumnSpacingUnit.Properties)).BeginInit();
			this.tableLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.AutoRadio.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ColumnsRadio.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.RowsRadio.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ColumnsEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.RowSpacingEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.RowSpacingUnit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.AutoFitRadio.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.AllEqualRadio.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// ButtonPanel
			// 
			this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
			this.ButtonPanel.Controls.Add(this.CloseButton);
			this.ButtonPanel.Controls.Add(this.OkButton);
			this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this.ButtonPanel.Location = new System.Drawing.Point(99, 206);
			this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
			this.ButtonPanel.Name = "ButtonPanel";
			this.ButtonPanel.Size = new System.Drawing.Size(352, 23);
			this.ButtonPanel.TabIndex = 12;
			// 
			// CloseButton
			// 
			this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CloseButton.Location = new System.Drawing.Point(290, 0);
			this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size(62, 23);
			this.CloseButton.TabIndex = 9;
			this.CloseButton.Text = "&Cancel";
			this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
			// 
			// OkButton
			// 
			this.OkButton.Location = new System.Drawing.Point(180, 0);
			this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.OkButton.Name = "OkButton";
			this.OkButton.Size = new System.Drawing.Size(100, 23);
			this.OkButton.TabIndex = 8;
			this.OkButton.Text = "&Apply";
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
			// RowsEdit
			// 
			this.RowsEdit.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.RowsEdit.Enabled = false;
			this.RowsEdit.Location = new System.Drawing.Point(78, 29);
			this.RowsEdit.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.RowsEdit.Name = "RowsEdit";
			this.RowsEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.RowsEdit.Properties.EditValueChangedDelay = 1;
			this.RowsEdit.Properties.IsFloatValue = false;
			this.RowsEdit.Properties.Mask.EditMask = "N0";
			this.RowsEdit.Properties.MaxValue = new decimal(new int[] {
            99,
            0,
            0,
            0});
			this.RowsEdit.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.RowsEdit.Size = new System.Drawing.Size(51, 20);
			this.RowsEdit.TabIndex = 2;
			this.RowsEdit.EditValueChanged += new System.EventHandler(this.RowsEdit_EditValueChanged);
			// 
			// ColumnSpacingEdit
			// 
			this.ColumnSpacingEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.ColumnSpacingEdit.Location = new System.Drawing.Point(232, 55);
			this.ColumnSpacingEdit.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.ColumnSpacingEdit.Name = "ColumnSpacingEdit";
			this.ColumnSpacingEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.ColumnSpacingEdit.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
			this.ColumnSpacingEdit.Properties.Mask.EditMask = "###0.00";
			this.ColumnSpacingEdit.Properties.Mask.ShowPlaceHolders = false;
			this.ColumnSpacingEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.ColumnSpacingEdit.Properties.MaxValue = new decimal(new int[] {
            9999,
            0,
            0,
            0});
			this.ColumnSpacingEdit.Size = new System.Drawing.Size(70, 20);
			this.ColumnSpacingEdit.TabIndex = 6;
			// 
			// ColumnSpacingUnit
			// 
			this.ColumnSpacingUnit.EditValue = "cm";
			this.ColumnSpacingUnit.Location = new System.Drawing.Point(305, 55);
			this.ColumnSpacingUnit.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
			this.ColumnSpacingUnit.Name = "ColumnSpacingUnit";
			this.ColumnSpacingUnit.Properties.AllowFocused = false;
			this.ColumnSpacingUnit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.ColumnSpacingUnit.Properties.Items.AddRange(new object[] {
            "cm",
            "in",
            "pt"});
			this.ColumnSpacingUnit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.ColumnSpacingUnit.Size = new System.Drawing.Size(40, 20);
			this.ColumnSpacingUnit.TabIndex = 7;
			this.ColumnSpacingUnit.SelectedValueChanged += new System.EventHandler(this.ColumnSpacingUnit_SelectedValueChanged);
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutPanel1.ColumnCount = 5;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.Controls.Add(this.AutoRadio, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.ColumnsRadio, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.RowsRadio, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.ColumnsEdit, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.RowsEdit, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.RowSpacingLabel, 2, 1);
			this.tableLayoutPanel1.Controls.Add(this.ColumnSpacingLabel, 2, 2);
			this.tableLayoutPanel1.Controls.Add(this.RowSpacingEdit, 3, 1);
			this.tableLayoutPanel1.Controls.Add(this.ColumnSpacingEdit, 3, 2);
			this.tableLayoutPanel1.Controls.Add(this.RowSpacingUnit, 4, 1);
			this.tableLayoutPanel1.Controls.Add(this.ColumnSpacingUnit, 4, 2);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(52, 45);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 3;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(399, 79);
			this.tableLayoutPanel1.TabIndex = 24;
			// 
			// AutoRadio
			// 
			this.tableLayoutPanel1.SetColumnSpan(this.AutoRadio, 5);
			this.AutoRadio.EditValue = true;
			this.AutoRadio.Location = new System.Drawing.Point(0, 3);
			this.AutoRadio.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.AutoRadio.Name = "AutoRadio";
			this.AutoRadio.Properties.Caption = "Auto";
			this.AutoRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.AutoRadio.Properties.RadioGroupIndex = 0;
			this.AutoRadio.Size = new System.Drawing.Size(396, 19);
			this.AutoRadio.TabIndex = 28;
			this.AutoRadio.CheckedChanged += new System.EventHandler(this.Radio_CheckedChanged);
			// 
			// ColumnsRadio
			// 
			this.ColumnsRadio.Location = new System.Drawing.Point(0, 55);
			this.ColumnsRadio.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.ColumnsRadio.Name = "ColumnsRadio";
			this.ColumnsRadio.Properties.Caption = "Columns";
			this.ColumnsRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.ColumnsRadio.Properties.RadioGroupIndex = 0;
			this.ColumnsRadio.Size = new System.Drawing.Size(75, 19);
			this.ColumnsRadio.TabIndex = 28;
			this.ColumnsRadio.TabStop = false;
			this.ColumnsRadio.CheckedChanged += new System.EventHandler(this.Radio_CheckedChanged);
			// 
			// RowsRadio
			// 
			this.RowsRadio.Location = new System.Drawing.Point(0, 29);
			this.RowsRadio.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.RowsRadio.Name = "RowsRadio";
			this.RowsRadio.Properties.Caption = "Rows";
			this.RowsRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.RowsRadio.Properties.RadioGroupIndex = 0;
			this.RowsRadio.Size = new System.Drawing.Size(75, 19);
			this.RowsRadio.TabIndex = 28;
			this.RowsRadio.TabStop = false;
			this.RowsRadio.CheckedChanged += new System.EventHandler(this.Radio_CheckedChanged);
			// 
			// ColumnsEdit
			// 
			this.ColumnsEdit.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.ColumnsEdit.Enabled = false;
			this.ColumnsEdit.Location = new System.Drawing.Point(78, 55);
			this.ColumnsEdit.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.ColumnsEdit.Name = "ColumnsEdit";
			this.ColumnsEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.ColumnsEdit.Properties.EditValueChangedDelay = 1;
			this.ColumnsEdit.Properties.IsFloatValue = false;
			this.ColumnsEdit.Properties.Mask.EditMask = "N0";
			this.ColumnsEdit.Properties.MaxValue = new decimal(new int[] {
            99,
            0,
            0,
            0});
			this.ColumnsEdit.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.ColumnsEdit.Size = new System.Drawing.Size(51, 20);
			this.ColumnsEdit.TabIndex = 3;
			this.ColumnsEdit.EditValueChanged += new System.EventHandler(this.ColumnsEdit_EditValueChanged);
			// 
			// RowSpacingLabel
			// 
			this.RowSpacingLabel.Appearance.Options.UseTextOptions = true;
			this.RowSpacingLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.RowSpacingLabel.Location = new System.Drawing.Point(152, 32);
			this.RowSpacingLabel.Margin = new System.Windows.Forms.Padding(20, 6, 5, 0);
			this.RowSpacingLabel.Name = "RowSpacingLabel";
			this.RowSpacingLabel.Size = new System.Drawing.Size(61, 13);
			this.RowSpacingLabel.TabIndex = 27;
			this.RowSpacingLabel.Text = "Row Spacing";
			// 
			// ColumnSpacingLabel
			// 
			this.ColumnSpacingLabel.Appearance.Options.UseTextOptions = true;
			this.ColumnSpacingLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.ColumnSpacingLabel.Location = new System.Drawing.Point(152, 58);
			this.ColumnSpacingLabel.Margin = new System.Windows.Forms.Padding(20, 6, 5, 0);
			this.ColumnSpacingLabel.Name = "ColumnSpacingLabel";
			this.ColumnSpacingLabel.Size = new System.Drawing.Size(75, 13);
			this.ColumnSpacingLabel.TabIndex = 24;
			this.ColumnSpacingLabel.Text = "Column Spacing";
			// 
			// RowSpacingEdit
			// 
			this.RowSpacingEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.RowSpacingEdit.Location = new System.Drawing.Point(232, 29);
			this.RowSpacingEdit.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.RowSpacingEdit.Name = "RowSpacingEdit";
			this.RowSpacingEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.RowSpacingEdit.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
			this.RowSpacingEdit.Properties.Mask.EditMask = "###0.00";
			this.RowSpacingEdit.Properties.Mask.ShowPlaceHolders = false;
			this.RowSpacingEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.RowSpacingEdit.Properties.MaxValue = new decimal(new int[] {
            9999,
            0,
            0,
            0});
			this.RowSpacingEdit.Size = new System.Drawing.Size(70, 20);
			this.RowSpacingEdit.TabIndex = 4;
			// 
			// RowSpacingUnit
			// 
			this.RowSpacingUnit.EditValue = "cm";
			this.RowSpacingUnit.Location = new System.Drawing.Point(305, 29);
			this.RowSpacingUnit.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
			this.RowSpacingUnit.Name = "RowSpacingUnit";
			this.RowSpacingUnit.Properties.AllowFocused = false;
			this.RowSpacingUnit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.RowSpacingUnit.Properties.Items.AddRange(new object[] {
            "cm",
            "in",
            "pt"});
			this.RowSpacingUnit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.RowSpacingUnit.Size = new System.Drawing.Size(40, 20);
			this.RowSpacingUnit.TabIndex = 5;
			this.RowSpacingUnit.SelectedValueChanged += new System.EventHandler(this.RowSpacingUnit_SelectedValueChanged);
			// 
			// SizingModeLabel
			// 
			this.SizingModeLabel.Appearance.Options.UseTextOptions = true;
			this.SizingModeLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.SizingModeLabel.Location = new System.Drawing.Point(52, 133);
			this.SizingModeLabel.Margin = new System.Windows.Forms.Padding(0, 6, 0, 0);
			this.SizingModeLabel.Name = "SizingModeLabel";
			this.SizingModeLabel.Size = new System.Drawing.Size(56, 13);
			this.SizingModeLabel.TabIndex = 24;
			this.SizingModeLabel.Text = "Sizing Mode";
			// 
			// AutoFitRadio
			// 
			this.AutoFitRadio.EditValue = true;
			this.AutoFitRadio.Location = new System.Drawing.Point(52, 149);
			this.AutoFitRadio.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.AutoFitRadio.Name = "AutoFitRadio";
			this.AutoFitRadio.Properties.Caption = "Auto Fit";
			this.AutoFitRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.AutoFitRadio.Properties.RadioGroupIndex = 1;
			this.AutoFitRadio.Size = new System.Drawing.Size(226, 19);
			this.AutoFitRadio.TabIndex = 28;
			// 
			// AllEqualRadio
			// 
			this.AllEqualRadio.Location = new System.Drawing.Point(52, 168);
			this.AllEqualRadio.Margin = new System.Windows.Forms.Padding(0);
			this.AllEqualRadio.Name = "AllEqualRadio";
			this.AllEqualRadio.Properties.Caption = "All Rows / Columns Equal";
			this.AllEqualRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.AllEqualRadio.Properties.RadioGroupIndex = 1;
			this.AllEqualRadio.Size = new System.Drawing.Size(226, 19);
			this.AllEqualRadio.TabIndex = 28;
			this.AllEqualRadio.TabStop = false;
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
			this.Heading.Size = new System.Drawing.Size(399, 32);
			this.Heading.TabIndex = 25;
			this.Heading.Text = "Please choose the number of rows or columns of the matrix that will be filled with" +
    " the selected objects";
			// 
			// OriginBottomRight
			// 
			this.OriginBottomRight.AllowFocus = false;

			this.OriginBottomRight.GroupIndex = 0;
			this.OriginBottomRight.Location = new System.Drawing.Point(303, 174);
			this.OriginBottomRight.Margin = new System.Windows.Forms.Padding(1);
			this.OriginBottomRight.Name = "OriginBottomRight";
			this.OriginBottomRight.Size = new System.Drawing.Size(10, 10);
			this.OriginBottomRight.TabIndex = 32;
			this.OriginBottomRight.TabStop = false;
			// 
			// OriginMiddleRight
			// 
			this.OriginMiddleRight.AllowFocus = false;

			this.OriginMiddleRight.GroupIndex = 0;
			this.OriginMiddleRight.Location = new System.Drawing.Point(303, 162);
			this.OriginMiddleRight.Margin = new System.Windows.Forms.Padding(1);
			this.OriginMiddleRight.Name = "OriginMiddleRight";
			this.OriginMiddleRight.Size = new System.Drawing.Size(10, 10);
			this.OriginMiddleRight.TabIndex = 33;
			this.OriginMiddleRight.TabStop = false;
			// 
			// OriginTopRight
			// 
			this.OriginTopRight.AllowFocus = false;

			this.OriginTopRight.GroupIndex = 0;
			this.OriginTopRight.Location = new System.Drawing.Point(303, 150);
			this.OriginTopRight.Margin = new System.Windows.Forms.Padding(1);
			this.OriginTopRight.Name = "OriginTopRight";
			this.OriginTopRight.Size = new System.Drawing.Size(10, 10);
			this.OriginTopRight.TabIndex = 34;
			this.OriginTopRight.TabStop = false;
			// 
			// OriginBottomCenter
			// 
			this.OriginBottomCenter.AllowFocus = false;
			this.OriginBottomCenter.GroupIndex = 0;
			this.OriginBottomCenter.Location = new System.Drawing.Point(291, 174);
			this.OriginBottomCenter.Margin = new System.Windows.Forms.Padding(1);
			this.OriginBottomCenter.Name = "OriginBottomCenter";
			this.OriginBottomCenter.Size = new System.Drawing.Size(10, 10);
			this.OriginBottomCenter.TabIndex = 31;
			this.OriginBottomCenter.TabStop = false;
			// 
			// OriginBottomLeft
			// 
			this.OriginBottomLeft.AllowFocus = false;
			this.OriginBottomLeft.GroupIndex = 0;
			this.OriginBottomLeft.Location = new System.Drawing.Point(279, 174);
			this.OriginBottomLeft.Margin = new System.Windows.Forms.Padding(1);
			this.OriginBottomLeft.Name = "OriginBottomLeft";
			this.OriginBottomLeft.Size = new System.Drawing.Size(10, 10);
			this.OriginBottomLeft.TabIndex = 28;
			this.OriginBottomLeft.TabStop = false;
			// 
			// OriginMiddleCenter
			// 
			this.OriginMiddleCenter.AllowFocus = false;
			this.OriginMiddleCenter.Checked = true;
			this.OriginMiddleCenter.GroupIndex = 0;
			this.OriginMiddleCenter.Location = new System.Drawing.Point(291, 162);
			this.OriginMiddleCenter.Margin = new System.Windows.Forms.Padding(1);
			this.OriginMiddleCenter.Name = "OriginMiddleCenter";
			this.OriginMiddleCenter.Size = new System.Drawing.Size(10, 10);
			this.OriginMiddleCenter.TabIndex = 30;
			// 
			// OriginMiddleLeft
			// 
			this.OriginMiddleLeft.AllowFocus = false;
			this.OriginMiddleLeft.GroupIndex = 0;
			this.OriginMiddleLeft.Location = new System.Drawing.Point(279, 162);
			this.OriginMiddleLeft.Margin = new System.Windows.Forms.Padding(1);
			this.OriginMiddleLeft.Name = "OriginMiddleLeft";
			this.OriginMiddleLeft.Size = new System.Drawing.Size(10, 10);
			this.OriginMiddleLeft.TabIndex = 27;
			this.OriginMiddleLeft.TabStop = false;
			// 
			// OriginTopCenter
			// 
			this.OriginTopCenter.AllowFocus = false;
			this.OriginTopCenter.GroupIndex = 0;
			this.OriginTopCenter.Location = new System.Drawing.Point(291, 150);
			this.OriginTopCenter.Margin = new System.Windows.Forms.Padding(1);
			this.OriginTopCenter.Name = "OriginTopCenter";
			this.OriginTopCenter.Size = new System.Drawing.Size(10, 10);
			this.OriginTopCenter.TabIndex = 29;
			this.OriginTopCenter.TabStop = false;
			// 
			// OriginTopLeft
			// 
			this.OriginTopLeft.AllowFocus = false;
			this.OriginTopLeft.GroupIndex = 0;
			this.OriginTopLeft.Location = new System.Drawing.Point(279, 150);
			this.OriginTopLeft.Margin = new System.Windows.Forms.Padding(1);
			this.OriginTopLeft.Name = "OriginTopLeft";
			this.OriginTopLeft.Size = new System.Drawing.Size(10, 10);
			this.OriginTopLeft.TabIndex = 26;
			this.OriginTopLeft.TabStop = false;
			// 
			// AlignmentLabel
			// 
			this.AlignmentLabel.Appearance.Options.UseTextOptions = true;
			this.AlignmentLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.AlignmentLabel.Location = new System.Drawing.Point(279, 133);
			this.AlignmentLabel.Margin = new System.Windows.Forms.Padding(0, 6, 5, 0);
			this.AlignmentLabel.Name = "AlignmentLabel";
			this.AlignmentLabel.Size = new System.Drawing.Size(47, 13);
			this.AlignmentLabel.TabIndex = 24;
			this.AlignmentLabel.Text = "Alignment";
			// 
			// AlignInMatrixForm
			// 
			this.AcceptButton = this.OkButton;
			this.Appearance.BackColor = System.Drawing.Color.White;
			this.Appearance.Options.UseBackColor = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.CloseButton;
			this.ClientSize = new System.Drawing.Size(461, 239);
			this.Controls.Add(this.AutoFitRadio);
			this.Controls.Add(this.AlignmentLabel);
			this.Controls.Add(this.AllEqualRadio);
			this.Controls.Add(this.OriginBottomRight);
			this.Controls.Add(this.SizingModeLabel);
			this.Controls.Add(this.OriginMiddleRight);
			this.Controls.Add(this.OriginTopRight);
			this.Controls.Add(this.OriginBottomCenter);
			this.Controls.Add(this.OriginBottomLeft);
			this.Controls.Add(this.OriginMiddleCenter);
			this.Controls.Add(this.OriginMiddleLeft);
			this.Controls.Add(this.OriginTopCenter);
			this.Controls.Add(this.OriginTopLeft);
			this.Controls.Add(this.Heading);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Controls.Add(this.ButtonPanel);
			this.Controls.Add(this.Logo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = global::telteZo.Properties.Resources.Logo;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AlignInMatrixForm";
			this.Padding = new System.Windows.Forms.Padding(10);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Align in Matrix";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.AlignInMatrixForm_FormClosed);
			this.Load += new System.EventHandler(this.AlignInMatrixForm_Load);
			this.ButtonPanel.ResumeLayout(false);

			((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.RowsEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ColumnSpacingEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ColumnSpacingUnit.Properties)).EndInit();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.AutoRadio.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ColumnsRadio.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.RowsRadio.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ColumnsEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.RowSpacingEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.RowSpacingUnit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.AutoFitRadio.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.AllEqualRadio.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private System.Windows.Forms.FlowLayoutPanel ButtonPanel;
		private DevExpress.XtraEditors.SimpleButton CloseButton;
		private DevExpress.XtraEditors.SimpleButton OkButton;
		private System.Windows.Forms.PictureBox Logo;
		private DevExpress.XtraEditors.SpinEdit RowsEdit;
		public DevExpress.XtraEditors.SpinEdit ColumnSpacingEdit;
		private DevExpress.XtraEditors.ComboBoxEdit ColumnSpacingUnit;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private DevExpress.XtraEditors.LabelControl ColumnSpacingLabel;
		public DevExpress.XtraEditors.SpinEdit RowSpacingEdit;
		private DevExpress.XtraEditors.ComboBoxEdit RowSpacingUnit;
		private DevExpress.XtraEditors.LabelControl RowSpacingLabel;
		private DevExpress.XtraEditors.SpinEdit ColumnsEdit;
		private DevExpress.XtraEditors.CheckEdit RowsRadio;
		private DevExpress.XtraEditors.CheckEdit ColumnsRadio;
		private DevExpress.XtraEditors.LabelControl Heading;
		private DevExpress.XtraEditors.CheckButton OriginBottomRight;
		private DevExpress.XtraEditors.CheckButton OriginMiddleRight;
		private DevExpress.XtraEditors.CheckButton OriginTopRight;
		private DevExpress.XtraEditors.CheckButton OriginBottomCenter;
		private DevExpress.XtraEditors.CheckButton OriginBottomLeft;
		private DevExpress.XtraEditors.CheckButton OriginMiddleCenter;
		private DevExpress.XtraEditors.CheckButton OriginMiddleLeft;
		private DevExpress.XtraEditors.CheckButton OriginTopCenter;
		private DevExpress.XtraEditors.CheckButton OriginTopLeft;
		private DevExpress.XtraEditors.LabelControl AlignmentLabel;
		private DevExpress.XtraEditors.LabelControl SizingModeLabel;
		private DevExpress.XtraEditors.CheckEdit AutoFitRadio;
		private DevExpress.XtraEditors.CheckEdit AllEqualRadio;
		private DevExpress.XtraEditors.CheckEdit AutoRadio;
	}
}
