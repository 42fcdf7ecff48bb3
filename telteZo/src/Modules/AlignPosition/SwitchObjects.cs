/*
 * Shows a dialog for swapping the positions of the selected objects along any of the X, Y and Z
 * axes, with a reference point for X and for Y. The constructor builds the designer layout, puts
 * in localized captions from the static resource manager, and sizes the controls to fit them. The
 * CheckedChanged handlers turn each axis's radio row on or off. Apply turns the ticked boxes and
 * the chosen radios into arguments for AlignPosition.Swap and closes the form. The designer starts
 * with all three axes ticked and Left and Top selected.
 */
using System;
using System.Drawing;
using telteZo.Resources;
using telteZo.Helpers;

namespace telteZo.Modules.AlignPosition
{
	public partial class SwitchObjects : DevExpress.XtraEditors.XtraForm
	{
		#region Konstruktor

		public SwitchObjects()
		{
			this.InitializeComponent();

			// Replaces the designer's Logo32 image. Reading Handle creates the window handle if it
			// does not exist yet.
			Logo.Image = UiHelpers.GetLogo(Handle, false);

			// This replaces the designer's English texts, so it must run after
			// InitializeComponent.
			this.Text = resources.GetString("Form_Text");
			Heading.Text = resources.GetString("Heading_Text");
			OkButton.Text = resources.GetString("OkButton_Text");
			CloseButton.Text = resources.GetString("CloseButton_Text");
			CheckX.Text = resources.GetString("CheckX_Text");
			CheckY.Text = resources.GetString("CheckY_Text");
			CheckZ.Text = resources.GetString("CheckZ_Text");
			RadioLeft.Text = resources.GetString("RadioLeft_Text");
			RadioCenter.Text = resources.GetString("RadioCenter_Text");
			RadioRight.Text = resources.GetString("RadioRight_Text");
			RadioTop.Text = resources.GetString("RadioTop_Text");
			RadioMiddle.Text = resources.GetString("RadioMiddle_Text");
			RadioBottom.Text = resources.GetString("RadioBottom_Text");

			// Widths are measured only after the localized captions are assigned, so longer
			// translations are not clipped. Measuring before the text changes would size them to
			// the designer's English.
			CheckX.Width = CheckX.CalcBestSize().Width;
			CheckY.Width = CheckY.CalcBestSize().Width;
			CheckZ.Width = CheckZ.CalcBestSize().Width;

			RadioLeft.Width = RadioLeft.CalcBestSize().Width;
			RadioCenter.Width = RadioCenter.CalcBestSize().Width;
			RadioRight.Width = RadioRight.CalcBestSize().Width;
			RadioTop.Width = RadioTop.CalcBestSize().Width;
			RadioMiddle.Width = RadioMiddle.CalcBestSize().Width;
			RadioBottom.Width = RadioBottom.CalcBestSize().Width;

			// The 10 extra pixels leave room around the caption inside the button frame.
			OkButton.Width = OkButton.CalcBestSize().Width + 10;
			CloseButton.Width = CloseButton.CalcBestSize().Width + 10;
		}

		#endregion

		#region Hndler

		private void OkButton_Click(object sender, EventArgs e)
		{
			// With no axis ticked, the dialog closes without calling Swap.
			if (CheckX.Checked || CheckY.Checked || CheckZ.Checked)
			{
				// Right maps to 3, Center to 2, and anything else to 1 (Left). Because the three
				// radios share one group, normally exactly one is set, so a value of 1 also covers
				// the case where none is checked.
				int hAlign = RadioRight.Checked ? 3 : RadioCenter.Checked ? 2 : 1;
				// Vertical uses the same scheme: Bottom 3, Middle 2, otherwise 1 (Top).
				int vAlign = RadioBottom.Checked ? 3 : RadioMiddle.Checked ? 2 : 1;

				// Both alignments are always computed, even for an unticked axis, because disabled
				// radios keep their checked state. For example, with only Y ticked and Middle
				// chosen, the call is Swap(false, true, false, 1, 2), given that Left is still
				// selected.
				AlignPosition.Swap(CheckX.Checked, CheckY.Checked, CheckZ.Checked, hAlign, vAlign);
			}

			this.Close();
		}

		private void CloseButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// The horizontal reference radios only matter when the X axis is swapped. The Z axis has
		/// no reference point to choose.
		/// </summary>
		private void CheckX_CheckedChanged(object sender, EventArgs e)
		{
			RadioLeft.Enabled = CheckX.Checked;
			RadioCenter.Enabled = CheckX.Checked;
			RadioRight.Enabled = CheckX.Checked;
		}

		/// <summary>
		/// Works like the X handler, but for the Top, Middle and Bottom row.
		/// </summary>
		private void CheckY_CheckedChanged(object sender, EventArgs e)
		{
			RadioTop.Enabled = CheckY.Checked;
			RadioMiddle.Enabled = CheckY.Checked;
			RadioBottom.Enabled = CheckY.Checked;
		}

		#endregion

		#region Dispose

		protected override void Dispose(bool disposing)
		{
			// The null check covers a form whose component container was never created.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region III. Windows Form Designer generated code

		/// <summary>
		/// Erforderliche Methode fr die Designeruntersttzung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor gendert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.Logo = new System.Windows.Forms.PictureBox();
			this.Heading = new DevExpress.XtraEditors.LabelControl();
			this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
			this.OkButton = new DevExpress.XtraEditors.SimpleButton();
			this.RadioLeft = new DevExpress.XtraEditors.CheckEdit();
			this.RadioCenter = new DevExpress.XtraEditors.CheckEdit();
			this.RadioRight = new DevExpress.XtraEditors.CheckEdit();
			this.RadioBottom = new DevExpress.XtraEditors.CheckEdit();
			this.RadioTop = new DevExpress.XtraEditors.CheckEdit();
			this.RadioMiddle = new DevExpress.XtraEditors.CheckEdit();
			this.CheckZ = new DevExpress.XtraEditors.CheckEdit();
			this.CheckY = new DevExpress.XtraEditors.CheckEdit();
			this.CheckX = new DevExpress.XtraEditors.CheckEdit();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
			this.SwapHorizontallyImage = new System.Windows.Forms.PictureBox();
			this.SwapVerticallyImage = new System.Windows.Forms.PictureBox();
			this.SwapLayerImage = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
			this.ButtonPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.RadioLeft.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.RadioCenter.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.RadioRight.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.RadioBottom.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.RadioTop.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.RadioMiddle.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.CheckZ.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.CheckY.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.CheckX.Properties)).BeginInit();
			this.flowLayoutPanel1.SuspendLayout();
			this.flowLayoutPanel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.SwapHorizontallyImage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SwapVerticallyImage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SwapLayerImage)).BeginInit();
			this.SuspendLayout();
			// 
			// Logo
			// 
			this.Logo.Image = global::telteZo.Properties.Resources.Logo32;
			this.Logo.Location = new System.Drawing.Point(10, 10);
			this.Logo.Margin = new System.Windows.Forms.Padding(0);
			this.Logo.Name = "Logo";
			this.Logo.Size = new System.Drawing.Size(32, 32);
			this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.Logo.TabIndex = 1;
			this.Logo.TabStop = false;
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
			this.Heading.Size = new System.Drawing.Size(314, 32);
			this.Heading.TabIndex = 3;
			this.Heading.Text = "Please choose the reference point for switching the position of the selected obj" +
    "ects";
			// 
			// ButtonPanel
			// 
			this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
			this.ButtonPanel.Controls.Add(this.CloseButton);
			this.ButtonPanel.Controls.Add(this.OkButton);
			this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this.ButtonPanel.Location = new System.Drawing.Point(10, 135);
			this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
			this.ButtonPanel.Name = "ButtonPanel";
			this.ButtonPanel.Size = new System.Drawing.Size(359, 23);
			this.ButtonPanel.TabIndex = 10;
			// 
			// CloseButton
			// 
			this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CloseButton.Location = new System.Drawing.Point(297, 0);
			this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size(62, 23);
			this.CloseButton.TabIndex = 8;
			this.CloseButton.Text = "&Cancel";
			this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
			// 
			// OkButton
			// 
			this.OkButton.Location = new System.Drawing.Point(187, 0);
			this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.OkButton.Name = "OkButton";
			this.OkButton.Size = new System.Drawing.Size(100, 23);
			this.OkButton.TabIndex = 7;
			this.OkButton.Text = "&Apply";
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// RadioLeft
			// 
			this.RadioLeft.EditValue = true;
			this.RadioLeft.Location = new System.Drawing.Point(97, 3);
			this.RadioLeft.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
			this.RadioLeft.Name = "RadioLeft";
			this.RadioLeft.Properties.Caption = "Left";
			this.RadioLeft.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio5;
			this.RadioLeft.Properties.RadioGroupIndex = 0;
			this.RadioLeft.Size = new System.Drawing.Size(49, 19);
			this.RadioLeft.TabIndex = 11;
			// 
			// RadioCenter
			// 
			this.RadioCenter.Location = new System.Drawing.Point(155, 3);
			this.RadioCenter.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
			this.RadioCenter.Name = "RadioCenter";
			this.RadioCenter.Properties.Caption = "Center";
			this.RadioCenter.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio5;
			this.RadioCenter.Properties.RadioGroupIndex = 0;
			this.RadioCenter.Size = new System.Drawing.Size(53, 19);
			this.RadioCenter.TabIndex = 12;
			this.RadioCenter.TabStop = false;
			// 
			// RadioRight
			// 
			this.RadioRight.Location = new System.Drawing.Point(217, 3);
			this.RadioRight.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
			this.RadioRight.Name = "RadioRight";
			this.RadioRight.Properties.Caption = "Right";
			this.RadioRight.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio5;
			this.RadioRight.Properties.RadioGroupIndex = 0;
			this.RadioRight.Size = new System.Drawing.Size(69, 19);
			this.RadioRight.TabIndex = 13;
			this.RadioRight.TabStop = false;
			// 
			// RadioBottom
			// 
			this.RadioBottom.Location = new System.Drawing.Point(217, 3);
			this.RadioBottom.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
			this.RadioBottom.Name = "RadioBottom";
			this.RadioBottom.Properties.Caption = "Bottom";
			this.RadioBottom.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio5;
			this.RadioBottom.Properties.RadioGroupIndex = 1;
			this.RadioBottom.Size = new System.Drawing.Size(74, 19);
			this.RadioBottom.TabIndex = 18;
			this.RadioBottom.TabStop = false;
			// 
			// RadioTop
			// 
			this.RadioTop.EditValue = true;
			this.RadioTop.Location = new System.Drawing.Point(92, 3);
			this.RadioTop.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
			this.RadioTop.Name = "RadioTop";
			this.RadioTop.Properties.Caption = "Top";
			this.RadioTop.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio5;
			this.RadioTop.Properties.RadioGroupIndex = 1;
			this.RadioTop.Size = new System.Drawing.Size(49, 19);
			this.RadioTop.TabIndex = 17;
			// 
			// RadioMiddle
			// 
			this.RadioMiddle.Location = new System.Drawing.Point(150, 3);
			this.RadioMiddle.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
			this.RadioMiddle.Name = "RadioMiddle";
			this.RadioMiddle.Properties.Caption = "Middle";
			this.RadioMiddle.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio5;
			this.RadioMiddle.Properties.RadioGroupIndex = 1;
			this.RadioMiddle.Size = new System.Drawing.Size(58, 19);
			this.RadioMiddle.TabIndex = 19;
			this.RadioMiddle.TabStop = false;
			// 
			// CheckZ
			// 
			this.CheckZ.EditValue = true;
			this.CheckZ.Location = new System.Drawing.Point(50, 101);
			this.CheckZ.Name = "CheckZ";
			this.CheckZ.Properties.Caption = "Z - Layer";
			this.CheckZ.Size = new System.Drawing.Size(144, 19);
			this.CheckZ.TabIndex = 24;
			// 
			// CheckY
			// 
			this.CheckY.EditValue = true;
			this.CheckY.Location = new System.Drawing.Point(0, 3);
			this.CheckY.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.CheckY.Name = "CheckY";
			this.CheckY.Properties.Caption = "Y - Vertical";
			this.CheckY.Size = new System.Drawing.Size(83, 19);
			this.CheckY.TabIndex = 24;
			this.CheckY.CheckedChanged += new System.EventHandler(this.CheckY_CheckedChanged);
			// 
			// CheckX
			// 
			this.CheckX.EditValue = true;
			this.CheckX.Location = new System.Drawing.Point(0, 3);
			this.CheckX.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.CheckX.Name = "CheckX";
			this.CheckX.Properties.Caption = "X - Horizontal";
			this.CheckX.Size = new System.Drawing.Size(88, 19);
			this.CheckX.TabIndex = 24;
			this.CheckX.CheckedChanged += new System.EventHandler(this.CheckX_CheckedChanged);
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Controls.Add(this.CheckX);
			this.flowLayoutPanel1.Controls.Add(this.RadioLeft);
			this.flowLayoutPanel1.Controls.Add(this.RadioCenter);
			this.flowLayoutPanel1.Controls.Add(this.RadioRight);
			this.flowLayoutPanel1.Location = new System.Drawing.Point(50, 45);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(316, 25);
			this.flowLayoutPanel1.TabIndex = 25;
			// 
			// flowLayoutPanel2
			// 
			this.flowLayoutPanel2.Controls.Add(this.CheckY);
			this.flowLayoutPanel2.Controls.Add(this.RadioTop);
			this.flowLayoutPanel2.Controls.Add(this.RadioMiddle);
			this.flowLayoutPanel2.Controls.Add(this.RadioBottom);
			this.flowLayoutPanel2.Location = new System.Drawing.Point(50, 73);
			this.flowLayoutPanel2.Name = "flowLayoutPanel2";
			this.flowLayoutPanel2.Size = new System.Drawing.Size(316, 24);
			this.flowLayoutPanel2.TabIndex = 26;
			// 
			// SwapHorizontallyImage
			// 
			this.SwapHorizontallyImage.Image = global::telteZo.Resources.Modules.AlignPosition.SwitchObjects.SwapHorizontally_Image;
			this.SwapHorizontallyImage.Location = new System.Drawing.Point(26, 49);
			this.SwapHorizontallyImage.Margin = new System.Windows.Forms.Padding(0);
			this.SwapHorizontallyImage.Name = "SwapHorizontallyImage";
			this.SwapHorizontallyImage.Size = new System.Drawing.Size(16, 16);
			this.SwapHorizontallyImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.SwapHorizontallyImage.TabIndex = 27;
			this.SwapHorizontallyImage.TabStop = false;
			// 
			// SwapVerticallyImage
			// 
			this.SwapVerticallyImage.Image = global::telteZo.Resources.Modules.AlignPosition.SwitchObjects.SwapVertically_Image;
			this.SwapVerticallyImage.Location = new System.Drawing.Point(26, 77);
			this.SwapVerticallyImage.Margin = new System.Windows.Forms.Padding(0);
			this.SwapVerticallyImage.Name = "SwapVerticallyImage";
			this.SwapVerticallyImage.Size = new System.Drawing.Size(16, 16);
			this.SwapVerticallyImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.SwapVerticallyImage.TabIndex = 27;
			this.SwapVerticallyImage.TabStop = false;
			// 
			// SwapLayerImage
			// 
			this.SwapLayerImage.Image = global::telteZo.Resources.Modules.AlignPosition.SwitchObjects.SwapLayer_Image;
			this.SwapLayerImage.Location = new System.Drawing.Point(26, 102);
			this.SwapLayerImage.Margin = new System.Windows.Forms.Padding(0);
			this.SwapLayerImage.Name = "SwapLayerImage";
			this.SwapLayerImage.Size = new System.Drawing.Size(16, 16);
			this.SwapLayerImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.SwapLayerImage.TabIndex = 28;
			this.SwapLayerImage.TabStop = false;
			// 
			// SwitchObjects
			// 
			this.AcceptButton = this.OkButton;
			this.Appearance.BackColor = System.Drawing.Color.White;
			this.Appearance.Options.UseBackColor = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.CloseButton;
			this.ClientSize = new System.Drawing.Size(379, 169);
			this.Controls.Add(this.SwapLayerImage);
			this.Controls.Add(this.SwapVerticallyImage);
			this.Controls.Add(this.SwapHorizontallyImage);
			this.Controls.Add(this.flowLayoutPanel2);
			this.Controls.Add(this.flowLayoutPanel1);
			this.Controls.Add(this.CheckZ);
			this.Controls.Add(this.ButtonPanel);
			this.Controls.Add(this.Heading);
			this.Controls.Add(this.Logo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = global::telteZo.Properties.Resources.Logo;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SwitchObjects";
			this.Padding = new System.Windows.Forms.Padding(10);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Swap Objects";
			((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
			this.ButtonPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.RadioLeft.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.RadioCenter.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.RadioRight.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.RadioBottom.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.RadioTop.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.RadioMiddle.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.CheckZ.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.CheckY.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.CheckX.Properties)).EndInit();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.SwapHorizontallyImage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SwapVerticallyImage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SwapLayerImage)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region II. Declarations

		/// <summary>
		/// This is a static field, so it is initialized before the first constructor runs its
		/// GetString calls, and all instances share it.
		/// </summary>
		static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Modules.AlignPosition.SwitchObjects));
		#endregion
	}
}
