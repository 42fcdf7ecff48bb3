using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using telteZo.Properties;

namespace telteZo.Modules.AlignShape
{
	public partial class AlignRectangleRadiusForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private FlowLayoutPanel ButtonPanel;
		private SimpleButton CloseButton;
		private SimpleButton OkButton;
		private LabelControl Heading;
		private PictureBox Logo;
		private LabelControl RadiusLabel1;
		private TableLayoutPanel MarginTable;
		public SpinEdit RadiusEdit1;
		private ComboBoxEdit Unit1;
		private LabelControl RadiusLabel2;
		public SpinEdit RadiusEdit2;
		private ComboBoxEdit Unit2;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
			this.OkButton = new DevExpress.XtraEditors.SimpleButton();
			this.Heading = new DevExpress.XtraEditors.LabelControl();
			this.Logo = new System.Windows.Forms.PictureBox();
			this.RadiusLabel1 = new DevExpress.XtraEditors.LabelControl();
			this.RadiusEdit1 = new DevExpress.XtraEditors.SpinEdit();
			this.MarginTable = new System.Windows.Forms.TableLayoutPanel();
			this.RadiusLabel2 = new DevExpress.XtraEditors.LabelControl();
			this.Unit1 = new DevExpress.XtraEditors.ComboBoxEdit();
			this.RadiusEdit2 = new DevExpress.XtraEditors.SpinEdit();
			this.Unit2 = new DevExpress.XtraEditors.ComboBoxEdit();
			this.ButtonPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.RadiusEdit1.Properties)).BeginInit();
			this.MarginTable.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.Unit1.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.RadiusEdit2.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Unit2.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// ButtonPanel
			// 
			this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
			this.ButtonPanel.Controls.Add(this.CloseButton);
			this.ButtonPanel.Controls.Add(this.OkButton);
			this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this.ButtonPanel.Location = new System.Drawing.Point(10, 112);
			this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
			this.ButtonPanel.Name = "ButtonPanel";
			this.ButtonPanel.Size = new System.Drawing.Size(299, 23);
			this.ButtonPanel.TabIndex = 15;
			// 
			// CloseButton
			// 
			this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CloseButton.Location = new System.Drawing.Point(237, 0);
			this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size(62, 23);
			this.CloseButton.TabIndex = 8;
			this.CloseButton.Text = "&Cancel";
			this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
			// 
			// OkButton
			// 
			this.OkButton.Location = new System.Drawing.Point(127, 0);
			this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.OkButton.Name = "OkButton";
			this.OkButton.Size = new System.Drawing.Size(100, 23);
			this.OkButton.TabIndex = 7;
			this.OkButton.Text = "&Apply";
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// Heading
			// 
			this.Heading.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
			this.Heading.Appearance.Options.UseFont = true;
			this.Heading.Appearance.Options.UseTextOptions = true;
			this.Heading.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.Heading.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
			this.Heading.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.Heading.Location = new System.Drawing.Point(52, 10);
			this.Heading.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.Heading.Name = "Heading";
			this.Heading.Size = new System.Drawing.Size(257, 42);
			this.Heading.TabIndex = 14;
			this.Heading.Text = "Define the radius for the selected rounded rectangles or use the \'Master\' object" +
	"\'s value as a default";
			// 
			// Logo
			// 
			this.Logo.Image = global::telteZo.Properties.Resources.Logo32;
			this.Logo.Location = new System.Drawing.Point(10, 10);
			this.Logo.Margin = new System.Windows.Forms.Padding(0);
			this.Logo.Name = "Logo";
			this.Logo.Size = new System.Drawing.Size(32, 32);
			this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.Logo.TabIndex = 13;
			this.Logo.TabStop = false;
			// 
			// RadiusLabel1
			// 
			this.RadiusLabel1.Location = new System.Drawing.Point(0, 3);
			this.RadiusLabel1.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.RadiusLabel1.Name = "RadiusLabel1";
			this.RadiusLabel1.Size = new System.Drawing.Size(41, 13);
			this.RadiusLabel1.TabIndex = 17;
			this.RadiusLabel1.Text = "Radius 1";
			// 
			// RadiusEdit1
			// 
			this.RadiusEdit1.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.RadiusEdit1.Location = new System.Drawing.Point(51, 0);
			this.RadiusEdit1.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.RadiusEdit1.Name = "RadiusEdit1";
			this.RadiusEdit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.RadiusEdit1.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
			this.RadiusEdit1.Properties.Mask.EditMask = "###0.00;";
			this.RadiusEdit1.Properties.Mask.ShowPlaceHolders = false;
			this.RadiusEdit1.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.RadiusEdit1.Properties.MaxValue = new decimal(new int[] {
            9999,
            0,
            0,
            0});
			this.RadiusEdit1.Size = new System.Drawing.Size(70, 20);
			this.RadiusEdit1.TabIndex = 16;
			// 
			// MarginTable
			// 
			this.MarginTable.AutoSize = true;
			this.MarginTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.MarginTable.BackColor = System.Drawing.Color.Transparent;
			this.MarginTable.ColumnCount = 4;
			this.MarginTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.MarginTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.MarginTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.MarginTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.MarginTable.Controls.Add(this.RadiusLabel2, 0, 1);
			this.MarginTable.Controls.Add(this.Unit1, 3, 0);
			this.MarginTable.Controls.Add(this.RadiusEdit1, 1, 0);
			this.MarginTable.Controls.Add(this.RadiusLabel1, 0, 0);
			this.MarginTable.Controls.Add(this.RadiusEdit2, 1, 1);
			this.MarginTable.Controls.Add(this.Unit2, 3, 1);
			this.MarginTable.Location = new System.Drawing.Point(52, 54);
			this.MarginTable.Margin = new System.Windows.Forms.Padding(10);
			this.MarginTable.Name = "MarginTable";
			this.MarginTable.RowCount = 2;
			this.MarginTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
			this.MarginTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
			this.MarginTable.Size = new System.Drawing.Size(164, 50);
			this.MarginTable.TabIndex = 18;
			// 
			// RadiusLabel2
			// 
			this.RadiusLabel2.Enabled = false;
			this.RadiusLabel2.Location = new System.Drawing.Point(0, 28);
			this.RadiusLabel2.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.RadiusLabel2.Name = "RadiusLabel2";
			this.RadiusLabel2.Size = new System.Drawing.Size(41, 13);
			this.RadiusLabel2.TabIndex = 20;
			this.RadiusLabel2.Text = "Radius 2";
			// 
			// Unit1
			// 
			this.Unit1.EditValue = "cm";
			this.Unit1.Location = new System.Drawing.Point(124, 0);
			this.Unit1.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.Unit1.Name = "Unit1";
			this.Unit1.Properties.AllowFocused = false;
			this.Unit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.Unit1.Properties.Items.AddRange(new object[] {
            "cm",
            "in",
            "pt"});
			this.Unit1.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.Unit1.Size = new System.Drawing.Size(40, 20);
			this.Unit1.TabIndex = 19;
			this.Unit1.SelectedValueChanged += new System.EventHandler(this.Unit1_SelectedValueChanged);
			// 
			// RadiusEdit2
			// 
			this.RadiusEdit2.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.RadiusEdit2.Enabled = false;
			this.RadiusEdit2.Location = new System.Drawing.Point(51, 25);
			this.RadiusEdit2.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.RadiusEdit2.Name = "RadiusEdit2";
			this.RadiusEdit2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.RadiusEdit2.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
			this.RadiusEdit2.Properties.Mask.EditMask = "###0.00;";
			this.RadiusEdit2.Properties.Mask.ShowPlaceHolders = false;
			this.RadiusEdit2.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.RadiusEdit2.Properties.MaxValue = new decimal(new int[] {
            9999,
            0,
            0,
            0});
			this.RadiusEdit2.Size = new System.Drawing.Size(70, 20);
			this.RadiusEdit2.TabIndex = 16;
			// 
			// Unit2
			// 
			this.Unit2.EditValue = "cm";
			this.Unit2.Enabled = false;
			this.Unit2.Location = new System.Drawing.Point(124, 25);
			this.Unit2.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.Unit2.Name = "Unit2";
			this.Unit2.Properties.AllowFocused = false;
			this.Unit2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.Unit2.Properties.Items.AddRange(new object[] {
            "cm",
            "in",
            "pt"});
			this.Unit2.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.Unit2.Size = new System.Drawing.Size(40, 20);
			this.Unit2.TabIndex = 19;
			this.Unit2.SelectedValueChanged += new System.EventHandler(this.Unit2_SelectedValueChanged);
			// 
			// AlignRectangleRadiusForm
			// 
			this.AcceptButton = this.OkButton;
			this.Appearance.BackColor = System.Drawing.Color.White;
			this.Appearance.Options.UseBackColor = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.CloseButton;
			this.ClientSize = new System.Drawing.Size(319, 145);
			this.Controls.Add(this.MarginTable);
			this.Controls.Add(this.ButtonPanel);
			this.Controls.Add(this.Heading);
			this.Controls.Add(this.Logo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = global::telteZo.Properties.Resources.Logo;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AlignRectangleRadiusForm";
			this.Padding = new System.Windows.Forms.Padding(10);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Align Rectangle Radius";
			this.ButtonPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.RadiusEdit1.Properties)).EndInit();
			this.MarginTable.ResumeLayout(false);
			this.MarginTable.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.Unit1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.RadiusEdit2.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Unit2.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
