namespace telteZo.Modules.FormatWizard
{
    partial class AddToMyFormatsForm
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

        private void InitializeComponent()
        {
            this.Logo = new System.Windows.Forms.PictureBox();
            this.Heading = new DevExpress.XtraEditors.LabelControl();
            this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
            this.OkButton = new DevExpress.XtraEditors.SimpleButton();
            this.NameLabel = new DevExpress.XtraEditors.LabelControl();
            this.NameEdit = new DevExpress.XtraEditors.TextEdit();
            this.GroupLabel = new DevExpress.XtraEditors.LabelControl();
            this.GroupEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.FontNameCheck = new DevExpress.XtraEditors.CheckEdit();
            this.FontSizeCheck = new DevExpress.XtraEditors.CheckEdit();
            this.FontStyleCheck = new DevExpress.XtraEditors.CheckEdit();
            this.LeftCheck = new DevExpress.XtraEditors.CheckEdit();
            this.HorizontalAnchorCheck = new DevExpress.XtraEditors.CheckEdit();
            this.MarginsCheck = new DevExpress.XtraEditors.CheckEdit();
            this.RightCheck = new DevExpress.XtraEditors.CheckEdit();
            this.TopCheck = new DevExpress.XtraEditors.CheckEdit();
            this.BottomCheck = new DevExpress.XtraEditors.CheckEdit();
            this.WidthCheck = new DevExpress.XtraEditors.CheckEdit();
            this.HeightCheck = new DevExpress.XtraEditors.CheckEdit();
            this.VerticalAnchorCheck = new DevExpress.XtraEditors.CheckEdit();
            this.AutoSizeCheck = new DevExpress.XtraEditors.CheckEdit();
            this.WordWrapCheck = new DevExpress.XtraEditors.CheckEdit();
            this.RotationCheck = new DevExpress.XtraEditors.CheckEdit();
            this.AlignmentCheck = new DevExpress.XtraEditors.CheckEdit();
            this.OrientationCheck = new DevExpress.XtraEditors.CheckEdit();
            this.FillCheck = new DevExpress.XtraEditors.CheckEdit();
            this.LineCheck = new DevExpress.XtraEditors.CheckEdit();
            this.MiddleCheck = new DevExpress.XtraEditors.CheckEdit();
            this.CenterCheck = new DevExpress.XtraEditors.CheckEdit();
            this.ShapeCheck = new DevExpress.XtraEditors.CheckEdit();
            this.AdjustmentCheck = new DevExpress.XtraEditors.CheckEdit();
            this.BulletFormatCheck = new DevExpress.XtraEditors.CheckEdit();
            this.PropertiesPanel = new System.Windows.Forms.TableLayoutPanel();
            this.FontPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.FontColorCheck = new DevExpress.XtraEditors.CheckEdit();
            this.FontSpacingCheck = new DevExpress.XtraEditors.CheckEdit();
            this.AllFontCheck = new DevExpress.XtraEditors.CheckEdit();
            this.ShapePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.FlipCheck = new DevExpress.XtraEditors.CheckEdit();
            this.ParagraphPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.LineSpacingCheck = new DevExpress.XtraEditors.CheckEdit();
            this.PositionPanel = new System.Windows.Forms.TableLayoutPanel();
            this.XCheck = new DevExpress.XtraEditors.CheckEdit();
            this.YCheck = new DevExpress.XtraEditors.CheckEdit();
            this.FormatPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.TextBoxPanel = new System.Windows.Forms.TableLayoutPanel();
            this.SizePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.AllParagraphCheck = new DevExpress.XtraEditors.CheckEdit();
            this.AllTextBoxCheck = new DevExpress.XtraEditors.CheckEdit();
            this.AllFormatCheck = new DevExpress.XtraEditors.CheckEdit();
            this.AllShapeCheck = new DevExpress.XtraEditors.CheckEdit();
            this.AllSizeCheck = new DevExpress.XtraEditors.CheckEdit();
            this.AllPositionCheck = new DevExpress.XtraEditors.CheckEdit();
            this.AllCheck = new DevExpress.XtraEditors.CheckEdit();
            this.NameAndGroupPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
            this.ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NameEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GroupEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FontNameCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FontSizeCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FontStyleCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HorizontalAnchorCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MarginsCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WidthCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HeightCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.VerticalAnchorCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AutoSizeCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WordWrapCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RotationCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AlignmentCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OrientationCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FillCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LineCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MiddleCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CenterCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ShapeCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AdjustmentCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BulletFormatCheck.Properties)).BeginInit();
            this.PropertiesPanel.SuspendLayout();
            this.FontPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FontColorCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FontSpacingCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AllFontCheck.Properties)).BeginInit();
            this.ShapePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FlipCheck.Properties)).BeginInit();
            this.ParagraphPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LineSpacingCheck.Properties)).BeginInit();
            this.PositionPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.XCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.YCheck.Properties)).BeginInit();
            this.FormatPanel.SuspendLayout();
            this.TextBoxPanel.SuspendLayout();
            this.SizePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AllParagraphCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AllTextBoxCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AllFormatCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AllShapeCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AllSizeCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AllPositionCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AllCheck.Properties)).BeginInit();
            this.NameAndGroupPanel.SuspendLayout();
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
            this.Heading.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Heading.Appearance.Options.UseFont = true;
            this.Heading.Appearance.Options.UseTextOptions = true;
            this.Heading.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.Heading.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.Heading.Location = new System.Drawing.Point(51, 9);
            this.Heading.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.Heading.Name = "Heading";
            this.Heading.Size = new System.Drawing.Size(573, 32);
            this.Heading.TabIndex = 5;
            this.Heading.Text = "Please enter a name and group for the format to be added and select the properties of the selected object to be saved with the format:";
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonPanel.Controls.Add(this.CloseButton);
            this.ButtonPanel.Controls.Add(this.OkButton);
            this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.ButtonPanel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ButtonPanel.Location = new System.Drawing.Point(266, 366);
            this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(358, 23);
            this.ButtonPanel.TabIndex = 11;
            // 
            // CloseButton
            // 
            this.CloseButton.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CloseButton.Appearance.Options.UseFont = true;
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(296, 0);
            this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(62, 23);
            this.CloseButton.TabIndex = 8;
            this.CloseButton.Text = "&Cancel";
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // OkButton
            // 
            this.OkButton.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OkButton.Appearance.Options.UseFont = true;
            this.OkButton.Location = new System.Drawing.Point(186, 0);
            this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(100, 23);
            this.OkButton.TabIndex = 7;
            this.OkButton.Text = "&OK";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // NameLabel
            // 
            this.NameLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NameLabel.Appearance.Options.UseFont = true;
            this.NameLabel.Location = new System.Drawing.Point(0, 0);
            this.NameLabel.Name = "NameLabel";
            this.NameLabel.Size = new System.Drawing.Size(29, 13);
            this.NameLabel.TabIndex = 12;
            this.NameLabel.Text = "Name";
            // 
            // NameEdit
            // 
            this.NameEdit.Location = new System.Drawing.Point(0, 16);
            this.NameEdit.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.NameEdit.Name = "NameEdit";
            this.NameEdit.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NameEdit.Properties.Appearance.Options.UseFont = true;
            this.NameEdit.Size = new System.Drawing.Size(179, 20);
            this.NameEdit.TabIndex = 13;
            // 
            // GroupLabel
            // 
            this.GroupLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.GroupLabel.Appearance.Options.UseFont = true;
            this.GroupLabel.Location = new System.Drawing.Point(190, 0);
            this.GroupLabel.Name = "GroupLabel";
            this.GroupLabel.Size = new System.Drawing.Size(33, 13);
            this.GroupLabel.TabIndex = 15;
            this.GroupLabel.Text = "Group";
            // 
            // GroupEdit
            // 
            this.GroupEdit.Location = new System.Drawing.Point(190, 16);
            this.GroupEdit.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.GroupEdit.Name = "GroupEdit";
            this.GroupEdit.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.GroupEdit.Properties.Appearance.Options.UseFont = true;
            this.GroupEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.GroupEdit.Size = new System.Drawing.Size(180, 20);
            this.GroupEdit.TabIndex = 16;
            this.GroupEdit.Validating += new System.ComponentModel.CancelEventHandler(this.GroupEdit_Validating);
            // 
            // FontNameCheck
            // 
            this.FontNameCheck.EditValue = true;
            this.FontNameCheck.Location = new System.Drawing.Point(10, 5);
            this.FontNameCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.FontNameCheck.Name = "FontNameCheck";
            this.FontNameCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FontNameCheck.Properties.Appearance.Options.UseFont = true;
            this.FontNameCheck.Properties.Caption = "Font";
            this.FontNameCheck.Size = new System.Drawing.Size(76, 19);
            this.FontNameCheck.TabIndex = 31;
            this.FontNameCheck.CheckedChanged += new System.EventHandler(this.Checks_CheckedChanged);
            // 
            // FontSizeCheck
            // 
            this.FontSizeCheck.EditValue = true;
            this.FontSizeCheck.Location = new System.Drawing.Point(96, 5);
            this.FontSizeCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.FontSizeCheck.Name = "FontSizeCheck";
            this.FontSizeCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FontSizeCheck.Properties.Appearance.Options.UseFont = true;
            this.FontSizeCheck.Properties.Caption = "Size";
            this.FontSizeCheck.Size = new System.Drawing.Size(93, 19);
            this.FontSizeCheck.TabIndex = 32;
            this.FontSizeCheck.CheckedChanged += new System.EventHandler(this.Checks_CheckedChanged);
            // 
            // FontStyleCheck
            // 
            this.FontStyleCheck.EditValue = true;
            this.FontStyleCheck.Location = new System.Drawing.Point(199, 5);
            this.FontStyleCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.FontStyleCheck.Name = "FontStyleCheck";
            this.FontStyleCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FontStyleCheck.Properties.Appearance.Options.UseFont = true;
            this.FontStyleCheck.Properties.Caption = "Style";
            this.FontStyleCheck.Size = new System.Drawing.Size(90, 19);
            this.FontStyleCheck.TabIndex = 33;
            this.FontStyleCheck.CheckedChanged += new System.EventHandler(this.Checks_CheckedChanged);
            // 
            // LeftCheck
            // 
            this.LeftCheck.EditValue = true;
            this.LeftCheck.Location = new System.Drawing.Point(57, 5);
            this.LeftCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.LeftCheck.Name = "LeftCheck";
            this.LeftCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LeftCheck.Properties.Appearance.Options.UseFont = true;
            this.LeftCheck.Properties.Caption = "Left";
            this.LeftCheck.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.LeftCheck.Size = new System.Drawing.Size(91, 19);
            this.LeftCheck.TabIndex = 35;
            this.LeftCheck.Click += new System.EventHandler(this.LeftCheck_Click);
            // 
            // HorizontalAnchorCheck
            // 
            this.HorizontalAnchorCheck.EditValue = true;
            this.HorizontalAnchorCheck.Location = new System.Drawing.Point(10, 5);
            this.HorizontalAnchorCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.HorizontalAnchorCheck.Name = "HorizontalAnchorCheck";
            this.HorizontalAnchorCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HorizontalAnchorCheck.Properties.Appearance.Options.UseFont = true;
            this.HorizontalAnchorCheck.Properties.Caption = "Horizontal Anchor";
            this.HorizontalAnchorCheck.Size = new System.Drawing.Size(119, 19);
            this.HorizontalAnchorCheck.TabIndex = 51;
            this.HorizontalAnchorCheck.CheckedChanged += new System.EventHandler(this.Checks_CheckedChanged);
            // 
            // MarginsCheck
            // 
            this.MarginsCheck.EditValue = true;
            this.MarginsCheck.Location = new System.Drawing.Point(252, 35);
            this.MarginsCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.MarginsCheck.Name = "MarginsCheck";
            this.MarginsCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MarginsCheck.Properties.Appearance.Options.UseFont = true;
            this.MarginsCheck.Properties.Caption = "Margins";
            this.MarginsCheck.Size = new System.Drawing.Size(68, 19);
            this.MarginsCheck.TabIndex = 53;
            this.MarginsCheck.CheckedChanged += new System.EventHandler(this.Checks_CheckedChanged);
            // 
            // RightCheck
            // 
            this.RightCheck.Location = new System.Drawing.Point(246, 5);
            this.RightCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.RightCheck.Name = "RightCheck";
            this.RightCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.RightCheck.Properties.Appearance.Options.UseFont = true;
            this.RightCheck.Properties.Caption = "Right";
            this.RightCheck.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.RightCheck.Size = new System.Drawing.Size(162, 19);
            this.RightCheck.TabIndex = 54;
            this.RightCheck.Click += new System.EventHandler(this.RightCheck_Click);
            // 
            // TopCheck
            // 
            this.TopCheck.EditValue = true;
            this.TopCheck.Location = new System.Drawing.Point(57, 35);
            this.TopCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.TopCheck.Name = "TopCheck";
            this.TopCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TopCheck.Properties.Appearance.Options.UseFont = true;
            this.TopCheck.Properties.Caption = "Top";
            this.TopCheck.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.TopCheck.Size = new System.Drawing.Size(91, 19);
            this.TopCheck.TabIndex = 55;
            this.TopCheck.Click += new System.EventHandler(this.TopCheck_Click);
            // 
            // BottomCheck
            // 
            this.BottomCheck.Location = new System.Drawing.Point(246, 35);
            this.BottomCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.BottomCheck.Name = "BottomCheck";
            this.BottomCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BottomCheck.Properties.Appearance.Options.UseFont = true;
            this.BottomCheck.Properties.Caption = "Bottom";
            this.BottomCheck.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.BottomCheck.Size = new System.Drawing.Size(162, 19);
            this.BottomCheck.TabIndex = 56;
            this.BottomCheck.Click += new System.EventHandler(this.BottomCheck_Click);
            // 
            // WidthCheck
            // 
            this.WidthCheck.Location = new System.Drawing.Point(10, 5);
            this.WidthCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.WidthCheck.Name = "WidthCheck";
            this.WidthCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WidthCheck.Properties.Appearance.Options.UseFont = true;
            this.WidthCheck.Properties.Caption = "Width";
            this.WidthCheck.Size = new System.Drawing.Size(66, 19);
            this.WidthCheck.TabIndex = 45;
            this.WidthCheck.CheckedChanged += new System.EventHandler(this.Checks_CheckedChanged);
            // 
            // HeightCheck
            // 
            this.HeightCheck.Location = new System.Drawing.Point(86, 5);
            this.HeightCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.HeightCheck.Name = "HeightCheck";
            this.HeightCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HeightCheck.Properties.Appearance.Options.UseFont = true;
            this.HeightCheck.Properties.Caption = "Height";
            this.HeightCheck.Size = new System.Drawing.Size(162, 19);
            this.HeightCheck.TabIndex = 58;
            this.HeightCheck.CheckedChanged += new System.EventHandler(this.Checks_CheckedChanged);
            // 
            // VerticalAnchorCheck
            // 
            this.VerticalAnchorCheck.EditValue = true;
            this.VerticalAnchorCheck.Location = new System.Drawing.Point(139, 5);
            this.VerticalAnchorCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.VerticalAnchorCheck.Name = "VerticalAnchorCheck";
            this.VerticalAnchorCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VerticalAnchorCheck.Properties.Appearance.Options.UseFont = true;
            this.VerticalAnchorCheck.Properties.Caption = "Vertical Anchor";
            this.VerticalAnchorCheck.Size = new System.Drawing.Size(103, 19);
            this.VerticalAnchorCheck.TabIndex = 60;
            this.VerticalAnchorCheck.CheckedChanged += new System.EventHandler(this.Checks_CheckedChanged);
            // 
            // AutoSizeCheck
            // 
            this.AutoSizeCheck.EditValue = true;
            this.AutoSizeCheck.Location = new System.Drawing.Point(139, 35);
            this.AutoSizeCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.AutoSizeCheck.Name = "AutoSizeCheck";
            this.AutoSizeCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AutoSizeCheck.Properties.Appearance.Options.UseFont = true;
            this.AutoSizeCheck.Properties.Caption = "Auto-size mode";
            this.AutoSizeCheck.Size = new System.Drawing.Size(103, 19);
            this.AutoSizeCheck.TabIndex = 61;
            this.AutoSizeCheck.CheckedChanged += new System.EventHandler(this.Checks_CheckedChanged);
            // 
            // WordWrapCheck
            // 
            this.WordWrapCheck.EditValue = true;
            this.WordWrapCheck.Location = new System.Drawing.Point(10, 35);
            this.WordWrapCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.WordWrapCheck.Name = "WordWrapCheck";
            this.WordWrapCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WordWrapCheck.Properties.Appearance.Options.UseFont = true;
            this.WordWrapCheck.Properties.Caption = "Word-wrap mode";
            this.WordWrapCheck.Size = new System.Drawing.Size(115, 19);
            this.WordWrapCheck.TabIndex = 63;
            this.WordWrapCheck.CheckedChanged += new System.EventHandler(this.Checks_CheckedChanged);
            // 
            // RotationCheck
            // 
            this.RotationCheck.EditValue = true;
            this.RotationCheck.Location = new System.Drawing.Point(184, 5);
            this.RotationCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.RotationCheck.Name = "RotationCheck";
            this.RotationCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.RotationCheck.Properties.Appearance.Options.UseFont = true;
            this.RotationCheck.Properties.Caption = "Rotation";
            this.RotationCheck.Size = new System.Drawing.Size(76, 19);
            this.RotationCheck.TabIndex = 64;
            this.RotationCheck.CheckedChanged += new System.EventHandler(this.Checks_CheckedChanged);
            // 
            // AlignmentCheck
            // 
            this.AlignmentCheck.EditValue = true;
            this.AlignmentCheck.Location = new System.Drawing.Point(10, 5);
            this.AlignmentCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.AlignmentCheck.Name = "AlignmentCheck";
            this.AlignmentCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AlignmentCheck.Properties.Appearance.Options.UseFont = true;
            this.AlignmentCheck.Properties.Caption = "Alignment";
            this.AlignmentCheck.Size = new System.Drawing.Size(91, 19);
            this.AlignmentCheck.TabIndex = 65;
            this.AlignmentCheck.CheckedChanged += new System.EventHandler(this.Checks_CheckedChanged);
            // 
            // OrientationCheck
            // 
            this.OrientationCheck.EditValue = true;
            this.OrientationCheck.Location = new System.Drawing.Point(252, 5);
            this.OrientationCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.OrientationCheck.Name = "OrientationCheck";
            this.OrientationCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OrientationCheck.Properties.Appearance.Options.UseFont = true;
            this.OrientationCheck.Properties.Caption = "Text Direction";
            this.OrientationCheck.Size = new System.Drawing.Size(110, 19);
            this.OrientationCheck.TabIndex = 67;
            this.OrientationCheck.CheckedChanged += new System.EventHandler(this.Checks_CheckedChanged);
            // 
            // FillCheck
            // 
            this.FillCheck.EditValue = true;
            this.FillCheck.Location = new System.Drawing.Point(86, 5);
            this.FillCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.FillCheck.Name = "FillCheck";
            this.FillCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FillCheck.Properties.Appearance.Options.UseFont = true;
            this.FillCheck.Properties.Caption = "Fill";
            this.FillCheck.Size = new System.Drawing.Size(142, 19);
            this.FillCheck.TabIndex = 68;
            this.FillCheck.CheckedChanged += new System.EventHandler(this.Checks_CheckedChanged);
            // 
            // LineCheck
            // 
            this.LineCheck.EditValue = true;
            this.LineCheck.Location = new System.Drawing.Point(10, 5);
            this.LineCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.LineCheck.Name = "LineCheck";
            this.LineCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LineCheck.Properties.Appearance.Options.UseFont = true;
            this.LineCheck.Properties.Caption = "Line";
            this.LineCheck.Size = new System.Drawing.Size(66, 19);
            this.LineCheck.TabIndex = 69;
            this.LineCheck.CheckedChanged += new System.EventHandler(this.Checks_CheckedChanged);
            // 
            // MiddleCheck
            // 
            this.MiddleCheck.Location = new System.Drawing.Point(158, 35);
            this.MiddleCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.MiddleCheck.Name = "MiddleCheck";
            this.MiddleCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MiddleCheck.Properties.Appearance.Options.UseFont = true;
            this.MiddleCheck.Properties.Caption = "Middle";
            this.MiddleCheck.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.MiddleCheck.Size = new System.Drawing.Size(78, 19);
            this.MiddleCheck.TabIndex = 71;
            this.MiddleCheck.Click += new System.EventHandler(this.MiddleCheck_Click);
            // 
            // CenterCheck
            // 
            this.CenterCheck.Location = new System.Drawing.Point(158, 5);
            this.CenterCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.CenterCheck.Name = "CenterCheck";
            this.CenterCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CenterCheck.Properties.Appearance.Options.UseFont = true;
            this.CenterCheck.Properties.Caption = "Center";
            this.CenterCheck.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.CenterCheck.Size = new System.Drawing.Size(63, 19);
            this.CenterCheck.TabIndex = 72;
            this.CenterCheck.Click += new System.EventHandler(this.CenterCheck_Click);
            // 
            // ShapeCheck
            // 
            this.ShapeCheck.EditValue = true;
            this.ShapeCheck.Location = new System.Drawing.Point(10, 5);
            this.ShapeCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.ShapeCheck.Name = "ShapeCheck";
            this.ShapeCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ShapeCheck.Properties.Appearance.Options.UseFont = true;
            this.ShapeCheck.Properties.Caption = "Shape";
            this.ShapeCheck.Size = new System.Drawing.Size(66, 19);
            this.ShapeCheck.TabIndex = 73;
            this.ShapeCheck.CheckedChanged += new System.EventHandler(this.Checks_CheckedChanged);
            // 
            // AdjustmentCheck
            // 
            this.AdjustmentCheck.EditValue = true;
            this.AdjustmentCheck.Location = new System.Drawing.Point(86, 5);
            this.AdjustmentCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.AdjustmentCheck.Name = "AdjustmentCheck";
            this.AdjustmentCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AdjustmentCheck.Properties.Appearance.Options.UseFont = true;
            this.AdjustmentCheck.Properties.Caption = "Adjustments";
            this.AdjustmentCheck.Size = new System.Drawing.Size(88, 19);
            this.AdjustmentCheck.TabIndex = 74;
            this.AdjustmentCheck.CheckedChanged += new System.EventHandler(this.Checks_CheckedChanged);
            // 
            // BulletFormatCheck
            // 
            this.BulletFormatCheck.EditValue = true;
            this.BulletFormatCheck.Location = new System.Drawing.Point(212, 5);
            this.BulletFormatCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.BulletFormatCheck.Name = "BulletFormatCheck";
            this.BulletFormatCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BulletFormatCheck.Properties.Appearance.Options.UseFont = true;
            this.BulletFormatCheck.Properties.Caption = "Bullet Format";
            this.BulletFormatCheck.Size = new System.Drawing.Size(91, 19);
            this.BulletFormatCheck.TabIndex = 77;
            this.BulletFormatCheck.CheckedChanged += new System.EventHandler(this.Checks_CheckedChanged);
            // 
            // PropertiesPanel
            // 
            this.PropertiesPanel.BackColor = System.Drawing.Color.Transparent;
            this.PropertiesPanel.ColumnCount = 2;
            this.PropertiesPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.PropertiesPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.PropertiesPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.PropertiesPanel.Controls.Add(this.FontPanel, 1, 6);
            this.PropertiesPanel.Controls.Add(this.AllFontCheck, 0, 6);
            this.PropertiesPanel.Controls.Add(this.ShapePanel, 1, 2);
            this.PropertiesPanel.Controls.Add(this.ParagraphPanel, 1, 5);
            this.PropertiesPanel.Controls.Add(this.PositionPanel, 1, 0);
            this.PropertiesPanel.Controls.Add(this.FormatPanel, 1, 3);
            this.PropertiesPanel.Controls.Add(this.TextBoxPanel, 1, 4);
            this.PropertiesPanel.Controls.Add(this.SizePanel, 1, 1);
            this.PropertiesPanel.Controls.Add(this.AllParagraphCheck, 0, 5);
            this.PropertiesPanel.Controls.Add(this.AllTextBoxCheck, 0, 4);
            this.PropertiesPanel.Controls.Add(this.AllFormatCheck, 0, 3);
            this.PropertiesPanel.Controls.Add(this.AllShapeCheck, 0, 2);
            this.PropertiesPanel.Controls.Add(this.AllSizeCheck, 0, 1);
            this.PropertiesPanel.Controls.Add(this.AllPositionCheck, 0, 0);
            this.PropertiesPanel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PropertiesPanel.Location = new System.Drawing.Point(51, 86);
            this.PropertiesPanel.Name = "PropertiesPanel";
            this.PropertiesPanel.RowCount = 7;
            this.PropertiesPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.PropertiesPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.PropertiesPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.PropertiesPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.PropertiesPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.PropertiesPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.PropertiesPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.PropertiesPanel.Size = new System.Drawing.Size(573, 270);
            this.PropertiesPanel.TabIndex = 78;
            this.PropertiesPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.PropertiesPanel_Paint);
            // 
            // FontPanel
            // 
            this.FontPanel.Controls.Add(this.FontNameCheck);
            this.FontPanel.Controls.Add(this.FontSizeCheck);
            this.FontPanel.Controls.Add(this.FontStyleCheck);
            this.FontPanel.Controls.Add(this.FontColorCheck);
            this.FontPanel.Controls.Add(this.FontSpacingCheck);
            this.FontPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FontPanel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FontPanel.Location = new System.Drawing.Point(44, 240);
            this.FontPanel.Margin = new System.Windows.Forms.Padding(0);
            this.FontPanel.Name = "FontPanel";
            this.FontPanel.Size = new System.Drawing.Size(529, 30);
            this.FontPanel.TabIndex = 82;
            // 
            // FontColorCheck
            // 
            this.FontColorCheck.EditValue = true;
            this.FontColorCheck.Location = new System.Drawing.Point(299, 5);
            this.FontColorCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.FontColorCheck.Name = "FontColorCheck";
            this.FontColorCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FontColorCheck.Properties.Appearance.Options.UseFont = true;
            this.FontColorCheck.Properties.Caption = "Color";
            this.FontColorCheck.Size = new System.Drawing.Size(90, 19);
            this.FontColorCheck.TabIndex = 34;
            this.FontColorCheck.CheckedChanged += new System.EventHandler(this.Checks_CheckedChanged);
            // 
            // FontSpacingCheck
            // 
            this.FontSpacingCheck.EditValue = true;
            this.FontSpacingCheck.Location = new System.Drawing.Point(399, 5);
            this.FontSpacingCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.FontSpacingCheck.Name = "FontSpacingCheck";
            this.FontSpacingCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FontSpacingCheck.Properties.Appearance.Options.UseFont = true;
            this.FontSpacingCheck.Properties.Caption = "Spacing";
            this.FontSpacingCheck.Size = new System.Drawing.Size(90, 19);
            this.FontSpacingCheck.TabIndex = 34;
            this.FontSpacingCheck.CheckedChanged += new System.EventHandler(this.Checks_CheckedChanged);
            // 
            // AllFontCheck
            // 
            this.AllFontCheck.EditValue = true;
            this.AllFontCheck.Location = new System.Drawing.Point(0, 245);
            this.AllFontCheck.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.AllFontCheck.Name = "AllFontCheck";
            this.AllFontCheck.Properties.AllowGrayed = true;
            this.AllFontCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AllFontCheck.Properties.Appearance.Options.UseFont = true;
            this.AllFontCheck.Properties.Caption = "";
            this.AllFontCheck.Properties.ReadOnly = true;
            this.AllFontCheck.Size = new System.Drawing.Size(20, 19);
            this.AllFontCheck.TabIndex = 31;
            this.AllFontCheck.CheckedChanged += new System.EventHandler(this.AllChecks_CheckedChanged);
            this.AllFontCheck.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AllChecks_MouseDown);
            // 
            // ShapePanel
            // 
            this.ShapePanel.Controls.Add(this.ShapeCheck);
            this.ShapePanel.Controls.Add(this.AdjustmentCheck);
            this.ShapePanel.Controls.Add(this.RotationCheck);
            this.ShapePanel.Controls.Add(this.FlipCheck);
            this.ShapePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ShapePanel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ShapePanel.Location = new System.Drawing.Point(44, 90);
            this.ShapePanel.Margin = new System.Windows.Forms.Padding(0);
            this.ShapePanel.Name = "ShapePanel";
            this.ShapePanel.Size = new System.Drawing.Size(529, 30);
            this.ShapePanel.TabIndex = 80;
            // 
            // FlipCheck
            // 
            this.FlipCheck.EditValue = true;
            this.FlipCheck.Location = new System.Drawing.Point(270, 5);
            this.FlipCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.FlipCheck.Name = "FlipCheck";
            this.FlipCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FlipCheck.Properties.Appearance.Options.UseFont = true;
            this.FlipCheck.Properties.Caption = "Flip";
            this.FlipCheck.Size = new System.Drawing.Size(162, 19);
            this.FlipCheck.TabIndex = 75;
            this.FlipCheck.CheckedChanged += new System.EventHandler(this.Checks_CheckedChanged);
            // 
            // ParagraphPanel
            // 
            this.ParagraphPanel.Controls.Add(this.AlignmentCheck);
            this.ParagraphPanel.Controls.Add(this.LineSpacingCheck);
            this.ParagraphPanel.Controls.Add(this.BulletFormatCheck);
            this.ParagraphPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ParagraphPanel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ParagraphPanel.Location = new System.Drawing.Point(44, 210);
            this.ParagraphPanel.Margin = new System.Windows.Forms.Padding(0);
            this.ParagraphPanel.Name = "ParagraphPanel";
            this.ParagraphPanel.Size = new System.Drawing.Size(529, 30);
            this.ParagraphPanel.TabIndex = 81;
            // 
            // LineSpacingCheck
            // 
            this.LineSpacingCheck.EditValue = true;
            this.LineSpacingCheck.Location = new System.Drawing.Point(111, 5);
            this.LineSpacingCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.LineSpacingCheck.Name = "LineSpacingCheck";
            this.LineSpacingCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LineSpacingCheck.Properties.Appearance.Options.UseFont = true;
            this.LineSpacingCheck.Properties.Caption = "Line Spacing";
            this.LineSpacingCheck.Size = new System.Drawing.Size(91, 19);
            this.LineSpacingCheck.TabIndex = 78;
            this.LineSpacingCheck.CheckedChanged += new System.EventHandler(this.Checks_CheckedChanged);
            // 
            // PositionPanel
            // 
            this.PositionPanel.ColumnCount = 4;
            this.PositionPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.PositionPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.PositionPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.PositionPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.PositionPanel.Controls.Add(this.XCheck, 0, 0);
            this.PositionPanel.Controls.Add(this.RightCheck, 3, 0);
            this.PositionPanel.Controls.Add(this.BottomCheck, 3, 1);
            this.PositionPanel.Controls.Add(this.CenterCheck, 2, 0);
            this.PositionPanel.Controls.Add(this.LeftCheck, 1, 0);
            this.PositionPanel.Controls.Add(this.MiddleCheck, 2, 1);
            this.PositionPanel.Controls.Add(this.TopCheck, 1, 1);
            this.PositionPanel.Controls.Add(this.YCheck, 0, 1);
            this.PositionPanel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PositionPanel.Location = new System.Drawing.Point(44, 0);
            this.PositionPanel.Margin = new System.Windows.Forms.Padding(0);
            this.PositionPanel.Name = "PositionPanel";
            this.PositionPanel.RowCount = 2;
            this.PositionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.PositionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.PositionPanel.Size = new System.Drawing.Size(447, 60);
            this.PositionPanel.TabIndex = 83;
            // 
            // XCheck
            // 
            this.XCheck.Location = new System.Drawing.Point(10, 5);
            this.XCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.XCheck.Name = "XCheck";
            this.XCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XCheck.Properties.Appearance.Options.UseFont = true;
            this.XCheck.Properties.Caption = "X";
            this.XCheck.Size = new System.Drawing.Size(37, 19);
            this.XCheck.TabIndex = 45;
            this.XCheck.CheckedChanged += new System.EventHandler(this.XCheck_CheckedChanged);
            // 
            // YCheck
            // 
            this.YCheck.Location = new System.Drawing.Point(10, 35);
            this.YCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.YCheck.Name = "YCheck";
            this.YCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.YCheck.Properties.Appearance.Options.UseFont = true;
            this.YCheck.Properties.Caption = "Y";
            this.YCheck.Size = new System.Drawing.Size(37, 19);
            this.YCheck.TabIndex = 45;
            this.YCheck.CheckedChanged += new System.EventHandler(this.YCheck_CheckedChanged);
            // 
            // FormatPanel
            // 
            this.FormatPanel.Controls.Add(this.LineCheck);
            this.FormatPanel.Controls.Add(this.FillCheck);
            this.FormatPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FormatPanel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormatPanel.Location = new System.Drawing.Point(44, 120);
            this.FormatPanel.Margin = new System.Windows.Forms.Padding(0);
            this.FormatPanel.Name = "FormatPanel";
            this.FormatPanel.Size = new System.Drawing.Size(529, 30);
            this.FormatPanel.TabIndex = 84;
            // 
            // TextBoxPanel
            // 
            this.TextBoxPanel.ColumnCount = 3;
            this.TextBoxPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TextBoxPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TextBoxPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TextBoxPanel.Controls.Add(this.HorizontalAnchorCheck, 0, 0);
            this.TextBoxPanel.Controls.Add(this.WordWrapCheck, 0, 1);
            this.TextBoxPanel.Controls.Add(this.OrientationCheck, 2, 0);
            this.TextBoxPanel.Controls.Add(this.AutoSizeCheck, 1, 1);
            this.TextBoxPanel.Controls.Add(this.VerticalAnchorCheck, 1, 0);
            this.TextBoxPanel.Controls.Add(this.MarginsCheck, 2, 1);
            this.TextBoxPanel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TextBoxPanel.Location = new System.Drawing.Point(44, 150);
            this.TextBoxPanel.Margin = new System.Windows.Forms.Padding(0);
            this.TextBoxPanel.Name = "TextBoxPanel";
            this.TextBoxPanel.RowCount = 2;
            this.TextBoxPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.TextBoxPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.TextBoxPanel.Size = new System.Drawing.Size(381, 60);
            this.TextBoxPanel.TabIndex = 85;
            // 
            // SizePanel
            // 
            this.SizePanel.Controls.Add(this.WidthCheck);
            this.SizePanel.Controls.Add(this.HeightCheck);
            this.SizePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SizePanel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SizePanel.Location = new System.Drawing.Point(44, 60);
            this.SizePanel.Margin = new System.Windows.Forms.Padding(0);
            this.SizePanel.Name = "SizePanel";
            this.SizePanel.Size = new System.Drawing.Size(529, 30);
            this.SizePanel.TabIndex = 79;
            // 
            // AllParagraphCheck
            // 
            this.AllParagraphCheck.EditValue = true;
            this.AllParagraphCheck.Location = new System.Drawing.Point(0, 215);
            this.AllParagraphCheck.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.AllParagraphCheck.Name = "AllParagraphCheck";
            this.AllParagraphCheck.Properties.AllowGrayed = true;
            this.AllParagraphCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AllParagraphCheck.Properties.Appearance.Options.UseFont = true;
            this.AllParagraphCheck.Properties.Caption = "";
            this.AllParagraphCheck.Properties.ReadOnly = true;
            this.AllParagraphCheck.Size = new System.Drawing.Size(20, 19);
            this.AllParagraphCheck.TabIndex = 31;
            this.AllParagraphCheck.CheckedChanged += new System.EventHandler(this.AllChecks_CheckedChanged);
            this.AllParagraphCheck.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AllChecks_MouseDown);
            // 
            // AllTextBoxCheck
            // 
            this.AllTextBoxCheck.EditValue = true;
            this.AllTextBoxCheck.Location = new System.Drawing.Point(0, 155);
            this.AllTextBoxCheck.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.AllTextBoxCheck.Name = "AllTextBoxCheck";
            this.AllTextBoxCheck.Properties.AllowGrayed = true;
            this.AllTextBoxCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AllTextBoxCheck.Properties.Appearance.Options.UseFont = true;
            this.AllTextBoxCheck.Properties.Caption = "";
            this.AllTextBoxCheck.Properties.ReadOnly = true;
            this.AllTextBoxCheck.Size = new System.Drawing.Size(20, 19);
            this.AllTextBoxCheck.TabIndex = 31;
            this.AllTextBoxCheck.CheckedChanged += new System.EventHandler(this.AllChecks_CheckedChanged);
            this.AllTextBoxCheck.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AllChecks_MouseDown);
            // 
            // AllFormatCheck
            // 
            this.AllFormatCheck.EditValue = true;
            this.AllFormatCheck.Location = new System.Drawing.Point(0, 125);
            this.AllFormatCheck.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.AllFormatCheck.Name = "AllFormatCheck";
            this.AllFormatCheck.Properties.AllowGrayed = true;
            this.AllFormatCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AllFormatCheck.Properties.Appearance.Options.UseFont = true;
            this.AllFormatCheck.Properties.Caption = "";
            this.AllFormatCheck.Properties.ReadOnly = true;
            this.AllFormatCheck.Size = new System.Drawing.Size(20, 19);
            this.AllFormatCheck.TabIndex = 31;
            this.AllFormatCheck.CheckedChanged += new System.EventHandler(this.AllChecks_CheckedChanged);
            this.AllFormatCheck.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AllChecks_MouseDown);
            // 
            // AllShapeCheck
            // 
            this.AllShapeCheck.EditValue = true;
            this.AllShapeCheck.Location = new System.Drawing.Point(0, 95);
            this.AllShapeCheck.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.AllShapeCheck.Name = "AllShapeCheck";
            this.AllShapeCheck.Properties.AllowGrayed = true;
            this.AllShapeCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AllShapeCheck.Properties.Appearance.Options.UseFont = true;
            this.AllShapeCheck.Properties.Caption = "";
            this.AllShapeCheck.Properties.ReadOnly = true;
            this.AllShapeCheck.Size = new System.Drawing.Size(20, 19);
            this.AllShapeCheck.TabIndex = 31;
            this.AllShapeCheck.CheckedChanged += new System.EventHandler(this.AllChecks_CheckedChanged);
            this.AllShapeCheck.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AllChecks_MouseDown);
            // 
            // AllSizeCheck
            // 
            this.AllSizeCheck.Location = new System.Drawing.Point(0, 65);
            this.AllSizeCheck.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.AllSizeCheck.Name = "AllSizeCheck";
            this.AllSizeCheck.Properties.AllowGrayed = true;
            this.AllSizeCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AllSizeCheck.Properties.Appearance.Options.UseFont = true;
            this.AllSizeCheck.Properties.Caption = "";
            this.AllSizeCheck.Properties.ReadOnly = true;
            this.AllSizeCheck.Size = new System.Drawing.Size(20, 19);
            this.AllSizeCheck.TabIndex = 31;
            this.AllSizeCheck.CheckedChanged += new System.EventHandler(this.AllChecks_CheckedChanged);
            this.AllSizeCheck.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AllChecks_MouseDown);
            // 
            // AllPositionCheck
            // 
            this.AllPositionCheck.Location = new System.Drawing.Point(0, 5);
            this.AllPositionCheck.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.AllPositionCheck.Name = "AllPositionCheck";
            this.AllPositionCheck.Properties.AllowGrayed = true;
            this.AllPositionCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AllPositionCheck.Properties.Appearance.Options.UseFont = true;
            this.AllPositionCheck.Properties.Caption = "";
            this.AllPositionCheck.Properties.ReadOnly = true;
            this.AllPositionCheck.Size = new System.Drawing.Size(44, 19);
            this.AllPositionCheck.TabIndex = 31;
            this.AllPositionCheck.CheckedChanged += new System.EventHandler(this.AllChecks_CheckedChanged);
            this.AllPositionCheck.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AllChecks_MouseDown);
            // 
            // AllCheck
            // 
            this.AllCheck.EditValue = null;
            this.AllCheck.Location = new System.Drawing.Point(51, 368);
            this.AllCheck.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.AllCheck.Name = "AllCheck";
            this.AllCheck.Properties.AllowGrayed = true;
            this.AllCheck.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AllCheck.Properties.Appearance.Options.UseFont = true;
            this.AllCheck.Properties.Caption = "All";
            this.AllCheck.Properties.ReadOnly = true;
            this.AllCheck.Size = new System.Drawing.Size(215, 19);
            this.AllCheck.TabIndex = 31;
            this.AllCheck.CheckStateChanged += new System.EventHandler(this.AllCheck_CheckStateChanged);
            this.AllCheck.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AllChecks_MouseDown);
            // 
            // NameAndGroupPanel
            // 
            this.NameAndGroupPanel.Controls.Add(this.NameLabel);
            this.NameAndGroupPanel.Controls.Add(this.NameEdit);
            this.NameAndGroupPanel.Controls.Add(this.GroupLabel);
            this.NameAndGroupPanel.Controls.Add(this.GroupEdit);
            this.NameAndGroupPanel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NameAndGroupPanel.Location = new System.Drawing.Point(51, 44);
            this.NameAndGroupPanel.Name = "NameAndGroupPanel";
            this.NameAndGroupPanel.Size = new System.Drawing.Size(573, 38);
            this.NameAndGroupPanel.TabIndex = 79;
            // 
            // AddToMyFormatsForm
            // 
            this.AcceptButton = this.OkButton;
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(633, 399);
            this.Controls.Add(this.NameAndGroupPanel);
            this.Controls.Add(this.PropertiesPanel);
            this.Controls.Add(this.AllCheck);
            this.Controls.Add(this.ButtonPanel);
            this.Controls.Add(this.Heading);
            this.Controls.Add(this.Logo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = global::telteZo.Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddToMyFormatsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Add to My Formats...";
            this.Shown += new System.EventHandler(this.AddToMyFormatsForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
            this.ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.NameEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GroupEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FontNameCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FontSizeCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FontStyleCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HorizontalAnchorCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MarginsCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WidthCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HeightCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.VerticalAnchorCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AutoSizeCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WordWrapCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RotationCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AlignmentCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OrientationCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FillCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LineCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MiddleCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CenterCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ShapeCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AdjustmentCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BulletFormatCheck.Properties)).EndInit();
            this.PropertiesPanel.ResumeLayout(false);
            this.FontPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.FontColorCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FontSpacingCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AllFontCheck.Properties)).EndInit();
            this.ShapePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.FlipCheck.Properties)).EndInit();
            this.ParagraphPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.LineSpacingCheck.Properties)).EndInit();
            this.PositionPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.XCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.YCheck.Properties)).EndInit();
            this.FormatPanel.ResumeLayout(false);
            this.TextBoxPanel.ResumeLayout(false);
            this.SizePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.AllParagraphCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AllTextBoxCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AllFormatCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AllShapeCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AllSizeCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AllPositionCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AllCheck.Properties)).EndInit();
            this.NameAndGroupPanel.ResumeLayout(false);
            this.NameAndGroupPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.PictureBox Logo;
        private DevExpress.XtraEditors.LabelControl Heading;
        private System.Windows.Forms.FlowLayoutPanel ButtonPanel;
        private DevExpress.XtraEditors.SimpleButton CloseButton;
        private DevExpress.XtraEditors.SimpleButton OkButton;
        private DevExpress.XtraEditors.LabelControl NameLabel;
        private DevExpress.XtraEditors.TextEdit NameEdit;
        private DevExpress.XtraEditors.LabelControl GroupLabel;
        private DevExpress.XtraEditors.ComboBoxEdit GroupEdit;
        private DevExpress.XtraEditors.CheckEdit FontNameCheck;
        private DevExpress.XtraEditors.CheckEdit FontSizeCheck;
        private DevExpress.XtraEditors.CheckEdit FontStyleCheck;
        private DevExpress.XtraEditors.CheckEdit LeftCheck;
        private DevExpress.XtraEditors.CheckEdit HorizontalAnchorCheck;
        private DevExpress.XtraEditors.CheckEdit MarginsCheck;
        private DevExpress.XtraEditors.CheckEdit RightCheck;
        private DevExpress.XtraEditors.CheckEdit TopCheck;
        private DevExpress.XtraEditors.CheckEdit BottomCheck;
        private DevExpress.XtraEditors.CheckEdit WidthCheck;
        private DevExpress.XtraEditors.CheckEdit HeightCheck;
        private DevExpress.XtraEditors.CheckEdit VerticalAnchorCheck;
        private DevExpress.XtraEditors.CheckEdit AutoSizeCheck;
        private DevExpress.XtraEditors.CheckEdit WordWrapCheck;
        private DevExpress.XtraEditors.CheckEdit RotationCheck;
        private DevExpress.XtraEditors.CheckEdit AlignmentCheck;
        private DevExpress.XtraEditors.CheckEdit OrientationCheck;
        private DevExpress.XtraEditors.CheckEdit FillCheck;
        private DevExpress.XtraEditors.CheckEdit LineCheck;
        private DevExpress.XtraEditors.CheckEdit MiddleCheck;
        private DevExpress.XtraEditors.CheckEdit CenterCheck;
        private DevExpress.XtraEditors.CheckEdit ShapeCheck;
        private DevExpress.XtraEditors.CheckEdit AdjustmentCheck;
        private DevExpress.XtraEditors.CheckEdit BulletFormatCheck;
        private System.Windows.Forms.TableLayoutPanel PropertiesPanel;
        private System.Windows.Forms.FlowLayoutPanel FontPanel;
        private System.Windows.Forms.FlowLayoutPanel SizePanel;
        private System.Windows.Forms.FlowLayoutPanel ShapePanel;
        private System.Windows.Forms.FlowLayoutPanel ParagraphPanel;
        private System.Windows.Forms.TableLayoutPanel PositionPanel;
        private System.Windows.Forms.FlowLayoutPanel FormatPanel;
        private System.Windows.Forms.TableLayoutPanel TextBoxPanel;
        private DevExpress.XtraEditors.CheckEdit LineSpacingCheck;
        private DevExpress.XtraEditors.CheckEdit FontColorCheck;
        private DevExpress.XtraEditors.CheckEdit FlipCheck;
        private DevExpress.XtraEditors.CheckEdit AllCheck;
        private DevExpress.XtraEditors.CheckEdit XCheck;
        private DevExpress.XtraEditors.CheckEdit YCheck;
        private System.Windows.Forms.Panel NameAndGroupPanel;
        private DevExpress.XtraEditors.CheckEdit FontSpacingCheck;
        private DevExpress.XtraEditors.CheckEdit AllFontCheck;
        private DevExpress.XtraEditors.CheckEdit AllParagraphCheck;
        private DevExpress.XtraEditors.CheckEdit AllTextBoxCheck;
        private DevExpress.XtraEditors.CheckEdit AllFormatCheck;
        private DevExpress.XtraEditors.CheckEdit AllShapeCheck;
        private DevExpress.XtraEditors.CheckEdit AllSizeCheck;
        private DevExpress.XtraEditors.CheckEdit AllPositionCheck;
    }
}
