namespace telteZo.Modules.TextWizard
{
	partial class AddToMyTextsForm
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
			this.TextLabel = new DevExpress.XtraEditors.LabelControl();
			this.TextMemo = new DevExpress.XtraEditors.MemoEdit();
			this.FontName = new DevExpress.XtraEditors.FontEdit();
			this.Bold = new DevExpress.XtraEditors.CheckButton();
			this.Italic = new DevExpress.XtraEditors.CheckButton();
			this.Underline = new DevExpress.XtraEditors.CheckButton();
			this.FontSize = new DevExpress.XtraEditors.ComboBoxEdit();
			this.SaveFontName = new DevExpress.XtraEditors.CheckEdit();
			this.SaveFontSize = new DevExpress.XtraEditors.CheckEdit();
			this.SaveFontDecoration = new DevExpress.XtraEditors.CheckEdit();
			((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
			this.ButtonPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.NameEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.GroupEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TextMemo.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.FontName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.FontSize.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SaveFontName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SaveFontSize.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SaveFontDecoration.Properties)).BeginInit();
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
			this.Heading.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
			this.Heading.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.Heading.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.Heading.Location = new System.Drawing.Point(51, 9);
			this.Heading.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.Heading.Name = "Heading";
			this.Heading.Size = new System.Drawing.Size(370, 32);
			this.Heading.TabIndex = 5;
			this.Heading.Text = "Add the currently selected text to \"My Texts\"";
			// 
			// ButtonPanel
			// 
			this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
			this.ButtonPanel.Controls.Add(this.CloseButton);
			this.ButtonPanel.Controls.Add(this.OkButton);
			this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this.ButtonPanel.Location = new System.Drawing.Point(9, 230);
			this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
			this.ButtonPanel.Name = "ButtonPanel";
			this.ButtonPanel.Size = new System.Drawing.Size(412, 23);
			this.ButtonPanel.TabIndex = 11;
			// 
			// CloseButton
			// 
			this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CloseButton.Location = new System.Drawing.Point(350, 0);
			this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size(62, 23);
			this.CloseButton.TabIndex = 8;
			this.CloseButton.Text = "&Cancel";
			this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
			// 
			// OkButton
			// 
			this.OkButton.Location = new System.Drawing.Point(240, 0);
			this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.OkButton.Name = "OkButton";
			this.OkButton.Size = new System.Drawing.Size(100, 23);
			this.OkButton.TabIndex = 7;
			this.OkButton.Text = "&Add";
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// NameLabel
			// 
			this.NameLabel.Location = new System.Drawing.Point(51, 57);
			this.NameLabel.Name = "NameLabel";
			this.NameLabel.Size = new System.Drawing.Size(27, 13);
			this.NameLabel.TabIndex = 12;
			this.NameLabel.Text = "Name";
			// 
			// NameEdit
			// 
			this.NameEdit.Location = new System.Drawing.Point(51, 73);
			this.NameEdit.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.NameEdit.Name = "NameEdit";
			this.NameEdit.Size = new System.Drawing.Size(179, 20);
			this.NameEdit.TabIndex = 13;
			// 
			// GroupLabel
			// 
			this.GroupLabel.Location = new System.Drawing.Point(241, 57);
			this.GroupLabel.Name = "GroupLabel";
			this.GroupLabel.Size = new System.Drawing.Size(29, 13);
			this.GroupLabel.TabIndex = 15;
			this.GroupLabel.Text = "Group";
			// 
			// GroupEdit
			// 
			this.GroupEdit.Location = new System.Drawing.Point(241, 73);
			this.GroupEdit.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.GroupEdit.Name = "GroupEdit";
			this.GroupEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.GroupEdit.Size = new System.Drawing.Size(180, 20);
			this.GroupEdit.TabIndex = 16;
			// 
			// TextLabel
			// 
			this.TextLabel.Location = new System.Drawing.Point(51, 99);
			this.TextLabel.Name = "TextLabel";
			this.TextLabel.Size = new System.Drawing.Size(22, 13);
			this.TextLabel.TabIndex = 17;
			this.TextLabel.Text = "Text";
			// 
			// TextMemo
			// 
			this.TextMemo.Location = new System.Drawing.Point(51, 115);
			this.TextMemo.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.TextMemo.Name = "TextMemo";
			this.TextMemo.Size = new System.Drawing.Size(370, 48);
			this.TextMemo.TabIndex = 18;
			// 
			// FontName
			// 
			this.FontName.Enabled = false;
			this.FontName.Location = new System.Drawing.Point(75, 169);
			this.FontName.Name = "FontName";
			this.FontName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.FontName.Size = new System.Drawing.Size(155, 20);
			this.FontName.TabIndex = 26;
			// 
			// Bold
			// 
			this.Bold.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Bold.Appearance.Options.UseFont = true;
			this.Bold.Enabled = false;
			this.Bold.Location = new System.Drawing.Point(75, 195);
			this.Bold.Name = "Bold";
			this.Bold.Size = new System.Drawing.Size(20, 20);
			this.Bold.TabIndex = 27;
			this.Bold.Text = "B";
			// 
			// Italic
			// 
			this.Italic.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Italic.Appearance.Options.UseFont = true;
			this.Italic.Enabled = false;
			this.Italic.Location = new System.Drawing.Point(101, 195);
			this.Italic.Name = "Italic";
			this.Italic.Size = new System.Drawing.Size(20, 20);
			this.Italic.TabIndex = 28;
			this.Italic.Text = "I";
			// 
			// Underline
			// 
			this.Underline.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Underline.Appearance.Options.UseFont = true;
			this.Underline.Enabled = false;
			this.Underline.Location = new System.Drawing.Point(127, 195);
			this.Underline.Name = "Underline";
			this.Underline.Size = new System.Drawing.Size(20, 20);
			this.Underline.TabIndex = 29;
			this.Underline.Text = "U";
			// 
			// FontSize
			// 
			this.FontSize.Enabled = false;
			this.FontSize.Location = new System.Drawing.Point(265, 169);
			this.FontSize.Name = "FontSize";
			this.FontSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.FontSize.Size = new System.Drawing.Size(48, 20);
			this.FontSize.TabIndex = 30;
			// 
			// SaveFontName
			// 
			this.SaveFontName.Location = new System.Drawing.Point(49, 170);
			this.SaveFontName.Name = "SaveFontName";
			this.SaveFontName.Properties.Caption = "";
			this.SaveFontName.Size = new System.Drawing.Size(20, 19);
			this.SaveFontName.TabIndex = 31;
			this.SaveFontName.CheckedChanged += new System.EventHandler(this.SaveFontName_CheckedChanged);
			// 
			// SaveFontSize
			// 
			this.SaveFontSize.Location = new System.Drawing.Point(239, 170);
			this.SaveFontSize.Name = "SaveFontSize";
			this.SaveFontSize.Properties.Caption = "";
			this.SaveFontSize.Size = new System.Drawing.Size(20, 19);
			this.SaveFontSize.TabIndex = 32;
			this.SaveFontSize.CheckedChanged += new System.EventHandler(this.SaveFontSize_CheckedChanged);
			// 
			// SaveFontDecoration
			// 
			this.SaveFontDecoration.Location = new System.Drawing.Point(49, 196);
			this.SaveFontDecoration.Name = "SaveFontDecoration";
			this.SaveFontDecoration.Properties.Caption = "";
			this.SaveFontDecoration.Size = new System.Drawing.Size(20, 19);
			this.SaveFontDecoration.TabIndex = 33;
			this.SaveFontDecoration.CheckedChanged += new System.EventHandler(this.SaveFontDecoration_CheckedChanged);
			// 
			// AddToMyTextsForm
			// 
			this.AcceptButton = this.OkButton;
			this.Appearance.BackColor = System.Drawing.Color.White;
			this.Appearance.Options.UseBackColor = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.CloseButton;
			this.ClientSize = new System.Drawing.Size(432, 262);
			this.Controls.Add(this.SaveFontDecoration);
			this.Controls.Add(this.SaveFontSize);
			this.Controls.Add(this.SaveFontName);
			this.Controls.Add(this.FontSize);
			this.Controls.Add(this.Underline);
			this.Controls.Add(this.Italic);
			this.Controls.Add(this.Bold);
			this.Controls.Add(this.FontName);
			this.Controls.Add(this.TextMemo);
			this.Controls.Add(this.TextLabel);
			this.Controls.Add(this.GroupEdit);
			this.Controls.Add(this.GroupLabel);
			this.Controls.Add(this.NameEdit);
			this.Controls.Add(this.NameLabel);
			this.Controls.Add(this.ButtonPanel);
			this.Controls.Add(this.Heading);
			this.Controls.Add(this.Logo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = global::telteZo.Properties.Resources.Logo;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddToMyTextsForm";
			this.ShowIcon = true;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Add to My Texts...";
			this.Shown += new System.EventHandler(this.AddToMyTextsForm_Shown);
			((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
			this.ButtonPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.NameEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.GroupEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TextMemo.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.FontName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.FontSize.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SaveFontName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SaveFontSize.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SaveFontDecoration.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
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
		private DevExpress.XtraEditors.LabelControl TextLabel;
		private DevExpress.XtraEditors.MemoEdit TextMemo;
		private DevExpress.XtraEditors.FontEdit FontName;
		private DevExpress.XtraEditors.CheckButton Bold;
		private DevExpress.XtraEditors.CheckButton Italic;
		private DevExpress.XtraEditors.CheckButton Underline;
		private DevExpress.XtraEditors.ComboBoxEdit FontSize;
		private DevExpress.XtraEditors.CheckEdit SaveFontName;
		private DevExpress.XtraEditors.CheckEdit SaveFontSize;
		private DevExpress.XtraEditors.CheckEdit SaveFontDecoration;
	}
}
