namespace telteZo.Modules.AlignPosition
{
    partial class ArrangeCircularForm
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
            this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
            this.OkButton = new DevExpress.XtraEditors.SimpleButton();
            this.Logo = new System.Windows.Forms.PictureBox();
            this.ClockwiseRadio = new DevExpress.XtraEditors.CheckEdit();
            this.CounterClockwiseRadio = new DevExpress.XtraEditors.CheckEdit();
            this.Heading = new DevExpress.XtraEditors.LabelControl();
            this.OffsetEdit = new DevExpress.XtraEditors.SpinEdit();
            this.RadiusLabel = new DevExpress.XtraEditors.LabelControl();
            this.OffsetLabel = new DevExpress.XtraEditors.LabelControl();
            this.AlignmentEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.AlignmentLabel = new DevExpress.XtraEditors.LabelControl();
            this.RotationLabel = new DevExpress.XtraEditors.LabelControl();
            this.RotationEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.SettingsPanel = new System.Windows.Forms.TableLayoutPanel();
            this.DirectionLabel = new DevExpress.XtraEditors.LabelControl();
            this.RadiusPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.RadiusEdit = new DevExpress.XtraEditors.SpinEdit();
            this.RadiusUnit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClockwiseRadio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CounterClockwiseRadio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OffsetEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AlignmentEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RotationEdit.Properties)).BeginInit();
            this.SettingsPanel.SuspendLayout();
            this.RadiusPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RadiusEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RadiusUnit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonPanel.Controls.Add(this.CloseButton);
            this.ButtonPanel.Controls.Add(this.OkButton);
            this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.ButtonPanel.Location = new System.Drawing.Point(10, 211);
            this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(291, 23);
            this.ButtonPanel.TabIndex = 12;
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(229, 0);
            this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(62, 23);
            this.CloseButton.TabIndex = 9;
            this.CloseButton.Text = "&Cancel";
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // OkButton
            // 
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OkButton.Location = new System.Drawing.Point(119, 0);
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
            // ClockwiseRadio
            // 
            this.ClockwiseRadio.EditValue = true;
            this.ClockwiseRadio.Location = new System.Drawing.Point(60, 55);
            this.ClockwiseRadio.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.ClockwiseRadio.Name = "ClockwiseRadio";
            this.ClockwiseRadio.Properties.Caption = "Clockwise";
            this.ClockwiseRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.ClockwiseRadio.Properties.RadioGroupIndex = 1;
            this.ClockwiseRadio.Size = new System.Drawing.Size(87, 19);
            this.ClockwiseRadio.TabIndex = 28;
            // 
            // CounterClockwiseRadio
            // 
            this.CounterClockwiseRadio.Location = new System.Drawing.Point(60, 74);
            this.CounterClockwiseRadio.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.CounterClockwiseRadio.Name = "CounterClockwiseRadio";
            this.CounterClockwiseRadio.Properties.Caption = "Counterclockwise";
            this.CounterClockwiseRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.CounterClockwiseRadio.Properties.RadioGroupIndex = 1;
            this.CounterClockwiseRadio.Size = new System.Drawing.Size(137, 19);
            this.CounterClockwiseRadio.TabIndex = 28;
            this.CounterClockwiseRadio.TabStop = false;
            // 
            // Heading
            // 
            this.Heading.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.Heading.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.Heading.Appearance.Options.UseFont = true;
            this.Heading.Appearance.Options.UseTextOptions = true;
            this.Heading.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.Heading.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.Heading.Location = new System.Drawing.Point(52, 10);
            this.Heading.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.Heading.Name = "Heading";
            this.Heading.Size = new System.Drawing.Size(249, 32);
            this.Heading.TabIndex = 25;
            this.Heading.Text = "Please specify how the selected objects should be arranged:";
            // 
            // OffsetEdit
            // 
            this.OffsetEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.OffsetEdit.Location = new System.Drawing.Point(60, 29);
            this.OffsetEdit.Name = "OffsetEdit";
            this.OffsetEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.OffsetEdit.Properties.EditValueChangedDelay = 1;
            this.OffsetEdit.Properties.Increment = new decimal(new int[] { 15, 0, 0, 0 });
            this.OffsetEdit.Properties.IsFloatValue = false;
            this.OffsetEdit.Properties.Mask.EditMask = "N0";
            this.OffsetEdit.Properties.MaxValue = new decimal(new int[] { 360, 0, 0, 0 });
            this.OffsetEdit.Properties.MinValue = new decimal(new int[] { 360, 0, 0, -2147483648 });
            this.OffsetEdit.Size = new System.Drawing.Size(51, 20);
            this.OffsetEdit.TabIndex = 30;
            // 
            // RadiusLabel
            // 
            this.RadiusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RadiusLabel.Appearance.Options.UseTextOptions = true;
            this.RadiusLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.RadiusLabel.Location = new System.Drawing.Point(15, 6);
            this.RadiusLabel.Margin = new System.Windows.Forms.Padding(0, 6, 10, 3);
            this.RadiusLabel.Name = "RadiusLabel";
            this.RadiusLabel.Size = new System.Drawing.Size(32, 13);
            this.RadiusLabel.TabIndex = 31;
            this.RadiusLabel.Text = "Radius";
            // 
            // OffsetLabel
            // 
            this.OffsetLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.OffsetLabel.Appearance.Options.UseTextOptions = true;
            this.OffsetLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.OffsetLabel.Location = new System.Drawing.Point(20, 32);
            this.OffsetLabel.Margin = new System.Windows.Forms.Padding(0, 6, 10, 3);
            this.OffsetLabel.Name = "OffsetLabel";
            this.OffsetLabel.Size = new System.Drawing.Size(27, 13);
            this.OffsetLabel.TabIndex = 32;
            this.OffsetLabel.Text = "Angle";
            // 
            // AlignmentEdit
            // 
            this.AlignmentEdit.EditValue = "";
            this.AlignmentEdit.Location = new System.Drawing.Point(60, 125);
            this.AlignmentEdit.Name = "AlignmentEdit";
            this.AlignmentEdit.Properties.AllowFocused = false;
            this.AlignmentEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
            this.AlignmentEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.AlignmentEdit.Size = new System.Drawing.Size(93, 20);
            this.AlignmentEdit.TabIndex = 46;
            // 
            // AlignmentLabel
            // 
            this.AlignmentLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.AlignmentLabel.Appearance.Options.UseTextOptions = true;
            this.AlignmentLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.AlignmentLabel.Location = new System.Drawing.Point(0, 128);
            this.AlignmentLabel.Margin = new System.Windows.Forms.Padding(0, 6, 10, 3);
            this.AlignmentLabel.Name = "AlignmentLabel";
            this.AlignmentLabel.Size = new System.Drawing.Size(47, 13);
            this.AlignmentLabel.TabIndex = 47;
            this.AlignmentLabel.Text = "Alignment";
            // 
            // RotationLabel
            // 
            this.RotationLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RotationLabel.Appearance.Options.UseTextOptions = true;
            this.RotationLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.RotationLabel.Location = new System.Drawing.Point(6, 102);
            this.RotationLabel.Margin = new System.Windows.Forms.Padding(0, 6, 10, 3);
            this.RotationLabel.Name = "RotationLabel";
            this.RotationLabel.Size = new System.Drawing.Size(41, 13);
            this.RotationLabel.TabIndex = 49;
            this.RotationLabel.Text = "Rotation";
            // 
            // RotationEdit
            // 
            this.RotationEdit.EditValue = "";
            this.RotationEdit.Location = new System.Drawing.Point(60, 99);
            this.RotationEdit.Name = "RotationEdit";
            this.RotationEdit.Properties.AllowFocused = false;
            this.RotationEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
            this.RotationEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.RotationEdit.Size = new System.Drawing.Size(93, 20);
            this.RotationEdit.TabIndex = 48;
            // 
            // SettingsPanel
            // 
            this.SettingsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.SettingsPanel.ColumnCount = 2;
            this.SettingsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.SettingsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.SettingsPanel.Controls.Add(this.ClockwiseRadio, 1, 2);
            this.SettingsPanel.Controls.Add(this.RadiusLabel, 0, 0);
            this.SettingsPanel.Controls.Add(this.CounterClockwiseRadio, 1, 3);
            this.SettingsPanel.Controls.Add(this.AlignmentLabel, 0, 5);
            this.SettingsPanel.Controls.Add(this.AlignmentEdit, 1, 5);
            this.SettingsPanel.Controls.Add(this.OffsetLabel, 0, 1);
            this.SettingsPanel.Controls.Add(this.OffsetEdit, 1, 1);
            this.SettingsPanel.Controls.Add(this.DirectionLabel, 0, 2);
            this.SettingsPanel.Controls.Add(this.RadiusPanel, 1, 0);
            this.SettingsPanel.Controls.Add(this.RotationLabel, 0, 4);
            this.SettingsPanel.Controls.Add(this.RotationEdit, 1, 4);
            this.SettingsPanel.Location = new System.Drawing.Point(52, 48);
            this.SettingsPanel.Name = "SettingsPanel";
            this.SettingsPanel.RowCount = 6;
            this.SettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.SettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.SettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.SettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.SettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.SettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.SettingsPanel.Size = new System.Drawing.Size(246, 152);
            this.SettingsPanel.TabIndex = 50;
            // 
            // DirectionLabel
            // 
            this.DirectionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.DirectionLabel.Appearance.Options.UseTextOptions = true;
            this.DirectionLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.DirectionLabel.Location = new System.Drawing.Point(5, 58);
            this.DirectionLabel.Margin = new System.Windows.Forms.Padding(0, 6, 10, 3);
            this.DirectionLabel.Name = "DirectionLabel";
            this.DirectionLabel.Size = new System.Drawing.Size(42, 13);
            this.DirectionLabel.TabIndex = 32;
            this.DirectionLabel.Text = "Direction";
            // 
            // RadiusPanel
            // 
            this.RadiusPanel.Controls.Add(this.RadiusEdit);
            this.RadiusPanel.Controls.Add(this.RadiusUnit);
            this.RadiusPanel.Location = new System.Drawing.Point(57, 0);
            this.RadiusPanel.Margin = new System.Windows.Forms.Padding(0);
            this.RadiusPanel.Name = "RadiusPanel";
            this.RadiusPanel.Size = new System.Drawing.Size(189, 26);
            this.RadiusPanel.TabIndex = 51;
            // 
            // RadiusEdit
            // 
            this.RadiusEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.RadiusEdit.Location = new System.Drawing.Point(3, 3);
            this.RadiusEdit.Name = "RadiusEdit";
            this.RadiusEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.RadiusEdit.Properties.Increment = new decimal(new int[] { 5, 0, 0, 131072 });
            this.RadiusEdit.Properties.Mask.EditMask = "###0.00";
            this.RadiusEdit.Properties.Mask.ShowPlaceHolders = false;
            this.RadiusEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.RadiusEdit.Properties.MaxValue = new decimal(new int[] { 9999, 0, 0, 0 });
            this.RadiusEdit.Size = new System.Drawing.Size(51, 20);
            this.RadiusEdit.TabIndex = 51;
            // 
            // RadiusUnit
            // 
            this.RadiusUnit.EditValue = "cm";
            this.RadiusUnit.Location = new System.Drawing.Point(57, 3);
            this.RadiusUnit.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.RadiusUnit.Name = "RadiusUnit";
            this.RadiusUnit.Properties.AllowFocused = false;
            this.RadiusUnit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.RadiusUnit.Properties.Items.AddRange(new object[] {
            "cm",
            "in",
            "pt"});
            this.RadiusUnit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.RadiusUnit.Size = new System.Drawing.Size(40, 20);
            this.RadiusUnit.TabIndex = 30;
            // 
            // ArrangeCircularForm
            // 
            this.AcceptButton = this.OkButton;
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(311, 244);
            this.Controls.Add(this.SettingsPanel);
            this.Controls.Add(this.Heading);
            this.Controls.Add(this.ButtonPanel);
            this.Controls.Add(this.Logo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = global::telteZo.Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ArrangeCircularForm";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Arrange Circular";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ArrangeCircularForm_FormClosed);
            this.Load += new System.EventHandler(this.ArrangeCircularForm_Load);
            this.ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClockwiseRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CounterClockwiseRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OffsetEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AlignmentEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RotationEdit.Properties)).EndInit();
            this.SettingsPanel.ResumeLayout(false);
            this.SettingsPanel.PerformLayout();
            this.RadiusPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.RadiusEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RadiusUnit.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel ButtonPanel;
        private DevExpress.XtraEditors.SimpleButton CloseButton;
        private DevExpress.XtraEditors.SimpleButton OkButton;
        private System.Windows.Forms.PictureBox Logo;
        private DevExpress.XtraEditors.LabelControl Heading;
        private DevExpress.XtraEditors.CheckEdit ClockwiseRadio;
        private DevExpress.XtraEditors.CheckEdit CounterClockwiseRadio;
        private DevExpress.XtraEditors.SpinEdit OffsetEdit;
        private DevExpress.XtraEditors.LabelControl RadiusLabel;
        private DevExpress.XtraEditors.LabelControl OffsetLabel;
        private DevExpress.XtraEditors.ComboBoxEdit AlignmentEdit;
        private DevExpress.XtraEditors.LabelControl AlignmentLabel;
        private DevExpress.XtraEditors.LabelControl RotationLabel;
        private DevExpress.XtraEditors.ComboBoxEdit RotationEdit;
        private System.Windows.Forms.TableLayoutPanel SettingsPanel;
        private DevExpress.XtraEditors.LabelControl DirectionLabel;
        private System.Windows.Forms.FlowLayoutPanel RadiusPanel;
        private DevExpress.XtraEditors.ComboBoxEdit RadiusUnit;
        public DevExpress.XtraEditors.SpinEdit RadiusEdit;
    }
}
